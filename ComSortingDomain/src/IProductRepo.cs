/*
 * Lists products and updates one product's width, height and length.
 */
using System.Collections.Generic;

namespace Com.Sorting.Domain
{
    public interface IProductRepo
    {
        List<product> GetList();
        
        bool UpdateProduct(string id, int width, int height, int length);
    }
}
