/*
 * Wraps a product name and a state string as an ItemBase, both set by the constructor.
 */
using UnityEngine;

public class GoogleProductData : ItemBase
{
    public string ProductName;
    public string ProductState;

    public GoogleProductData(string pProductName, string pProductState)
    {
        ProductName = pProductName;
        ProductState = pProductState;
    }
}
