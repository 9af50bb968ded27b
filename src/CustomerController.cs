using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On each customer (tag "customer"). Tells a dragged plate whether it is close enough to deliver,
/// and judges a delivered plate against the order held by the ProductManager beside it. A correct
/// order is paid at once; the customer leaves once the plate has taken the verdict.
/// </summary>
public class CustomerController : MonoBehaviour {

	public bool isCloseEnoughToDelivery;
	public bool wasMainOrderCorrect;
	public bool wasMainOrderInCorrect;

	private bool hasPaid;

	// Update is called once per frame
	void Update () {
		// Only the plate being dragged carries the "servingPlate" tag.
		GameObject draggedPlate = GameObject.FindGameObjectWithTag ("servingPlate");
		isCloseEnoughToDelivery = draggedPlate != null && Vector3.Distance (draggedPlate.transform.position, transform.position) <= 1;
		// The plate clears wasMainOrderCorrect when it has handled the delivery.
		if (hasPaid && !wasMainOrderCorrect) {
			Destroy (gameObject);
		}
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
		if (isCorrect) {
			hasPaid = true;
			GameObject.FindGameObjectWithTag ("GameController").GetComponent<MainGameController> ().OrderPaid (GetComponent<ProductManager> ().price);
		}
	}
}
