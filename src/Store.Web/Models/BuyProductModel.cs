using System.Web;
using System.ComponentModel.DataAnnotations;
using Store.BusinessLogic.Model;

namespace Store.Web.Models
{
    /// <summary>
    /// Carries the product and quantity for the buy form; the quantity is a short, so it holds
    /// values up to 32767.
    /// </summary>
    public class BuyProductModel
    {
        #region Properties
        private Product product;
        public Product Product
        {
            get { return product; }
            set { product = value; }
        }

        private short quantity;
        public short Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }
        #endregion
    }
}
