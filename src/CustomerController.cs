using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On each customer (tag "customer"). Tells a dragged plate whether it is close enough to deliver,
/// and judges a delivered plate against the order held by the ProductManager beside it.
/// </summary>
public class CustomerController : MonoBehaviour {

	public bool isCloseEnoughToDelivery;
	public bool wasMainOrderCorrect;
	public bool wasMainOrderInCorrect;

	// Update is called once per frame
	void Update () {
		// Only the plate being dragged carries the "servingPlate" tag.
		GameObject draggedPlate = GameObject.FindGameObjectWithTag ("servingPlate");
		isCloseEnoughToDelivery = draggedPlate != null && Vector3.Distance (draggedPlate.transform.position, transform.position) <= 1;
	}

	// The plate's ingredient ids must match the order's, in any order.
	public void receiveOrder (List<int> items) {
		List<int> orderedItems = new List<int> (GetComponent<ProductManager> ().ingredientsIDs);
		bool isCorrect = items.Count == orderedItems.Count;
		for (int i = 0; i < items.Count && isCorrect; i++) {
			isCorrect = orderedItems.Remove (items[i]);
		}
		wasMainOrderCorrect = isCorrect;
		wasMainOrderInCorrect = !isCorrect;
	}
}
