// Stand-in for UnityEngine.Purchasing (Unity IAP package): nothing is bought unless a test gives a product a receipt.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class CodelessIAPStoreListener
    {
        static CodelessIAPStoreListener instance;
        readonly Controller controller = new Controller();

        public static CodelessIAPStoreListener Instance
        {
            get { return instance ?? (instance = new CodelessIAPStoreListener()); }
        }

        public IStoreController StoreController
        {
            get { return controller; }
        }

        class Controller : IStoreController
        {
            public ProductCollection products { get; } = new ProductCollection();
        }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
    }

    public class ProductCollection
    {
        readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

        /// <summary>
        /// Any id gets a product, created without a receipt on first request, whereas Unity IAP
        /// returns null for an id it does not know.
        /// </summary>
        public Product WithID(string id)
        {
            Product product;
            if (!byId.TryGetValue(id, out product))
            {
                byId[id] = product = new Product();
            }
            return product;
        }
    }

    public class Product
    {
        public string receipt { get; private set; }

        public bool hasReceipt
        {
            get { return receipt != null; }
        }

        public void GiveReceiptForTest(string receipt)
        {
            this.receipt = receipt;
        }
    }
}
