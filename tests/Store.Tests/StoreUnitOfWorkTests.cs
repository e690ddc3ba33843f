/*
 * Checks that the managers of one unit of work share a context: a customer, product and order made
 * through them stay invisible to a second unit until Save, and are read back together afterwards.
 */
namespace Store.Tests {
    using Store.BusinessLogic.Managers;
    using Store.BusinessLogic.Model;
    using Xunit;

    public class StoreUnitOfWorkTests : TestDatabase {
        [DatabaseFact]
        public void ManagersShareOneContextThatSaveCommits() {
            using (var unit = new StoreUnitOfWork()) {
                var customer = new Customer { UserName = "Slon" };
                unit.CustomerManager.Create(customer);
                var product = unit.ProductManager.Create("Slon", 123, 12);
                // Entities of another context could not be joined in one order.
                unit.OrderManager.PlaceOrder(customer, product, 1);

                // A second unit sees none of the three new rows before Save.
                using (var other = new StoreUnitOfWork()) {
                    Assert.Equal(0, other.ProductManager.Count());
                    Assert.Equal(0, other.OrderManager.Count());
                    Assert.Null(other.CustomerManager.Get("Slon"));
                }

                unit.Save();
            }

            using (var unit = new StoreUnitOfWork()) {
                // Order 1 is the one placed above, with its customer loaded.
                Assert.Equal("Slon", unit.OrderManager.Get(1).Customer.UserName);
            }
        }
    }
}
