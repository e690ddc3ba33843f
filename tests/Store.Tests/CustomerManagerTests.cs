/*
 * Runs customers through create, read, update and delete in three separate units of work, so each
 * stage reads back only what the previous one saved.
 */
namespace Store.Tests {
    using System.Linq;
    using Store.BusinessLogic.Managers;
    using Store.BusinessLogic.Model;
    using Xunit;

    public class CustomerManagerTests : TestDatabase {
        [DatabaseFact]
        public void CustomersAreCreatedFoundUpdatedAndDeleted() {
            // Kept so its Id can be used in the next unit of work; the test relies on Id being set
            // once Save has run.
            var slon = new Customer { UserName = "Slon", Name = "Slon" };
            using (var unit = new StoreUnitOfWork()) {
                unit.CustomerManager.Create(new Customer { UserName = "Veverka", Name = "Veverka Zrzavá" });
                unit.CustomerManager.Create(slon);
                unit.Save();
            }

            using (var unit = new StoreUnitOfWork()) {
                // Slon comes before Veverka although Veverka was created first, so List does not
                // return creation order.
                Assert.Equal(new[] { "Slon", "Veverka" }, unit.CustomerManager.List().Select(c => c.UserName));
                Assert.Equal("Veverka Zrzavá", unit.CustomerManager.Get("Veverka").Name);
                Assert.Equal("Slon", unit.CustomerManager.Get(slon.Id).UserName);
                Assert.Null(unit.CustomerManager.Get("Pes"));
                unit.CustomerManager.Update(new Customer { Id = slon.Id, UserName = "Slon", Name = "Slon Africký" });
                // Delete gets a customer holding only its Id.
                unit.CustomerManager.Delete(new Customer { Id = unit.CustomerManager.Get("Veverka").Id });
                unit.Save();
            }

            using (var unit = new StoreUnitOfWork()) {
                Assert.Equal(new[] { "Slon Africký" }, unit.CustomerManager.List().Select(c => c.Name));
            }
        }
    }
}
