using UnityEngine;

/// <summary>
/// On ovens, pots and plates: whether the ware is free to take a dish or an ingredient.
/// </summary>
public class CookingWareHandler_1 : MonoBehaviour {

	public bool isCookingWareEmpty = true;
}
