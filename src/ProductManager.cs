/*
 * Holds a product's ingredient count, ingredient ID list and price, which defaults to 5.
 */
using UnityEngine;

public class ProductManager : MonoBehaviour
{
    public int totalIngredients;
	public int[] ingredientsIDs;
    public int price = 5;
}
