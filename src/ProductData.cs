/*
 * Holds a product name and price, both kept as plain strings.
 */
using UnityEngine;

public class ProductData : ItemBase
{
	public string			ProductName;
	public string			ProductPrice;
	public ProductData(string pProductName, string pProductPrice)
	{
		ProductName = pProductName;
		ProductPrice = pProductPrice;
	}
}
