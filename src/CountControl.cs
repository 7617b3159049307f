/*
 * Drives a plus/minus counter for a component exposing ICountable: the count is mirrored into a
 * label, and minus or plus is hidden at the minimum or maximum. Update polls the count so changes
 * made elsewhere still refresh it.
 */
using UnityEngine;

public class CountControl : MonoBehaviour {
	public GameObject target;

	public ICountable c;

	public UILabel text;
	public GameObject plusBtn, minusBtn;


	private int lastCount;
	void Start () {
		c = target.GetComponent(typeof(ICountable)) as ICountable;
		OnCountChange();
	}

	public void Initialize(ICountable countable) {
		this.target = ((Component)countable).gameObject;
		c = countable;
		OnCountChange();
	}
	// Update is called once per frame
	void Update () {
		if(c != null && c.GetCount() != lastCount) {
			OnCountChange();
		}
	}

	void OnCountChange() {
		lastCount = c.GetCount();

		// With min 0 and max 5, a count of 0 hides minus and shows plus; 5 does the opposite.
		if(c.GetCount() > c.GetMinCount())
			NGUITools.SetActive(minusBtn, true);
		else
			NGUITools.SetActive(minusBtn, false);

		if(c.GetCount() < c.GetMaxCount())
			NGUITools.SetActive(plusBtn, true);
		else
			NGUITools.SetActive(plusBtn, false);

		text.text = c.GetCount().ToString();
	}

	void PlusClicked() {
		c.Add(1);
		OnCountChange();
	}

	void MinusClicked() {
		c.Add(-1);
		OnCountChange();
	}
}
