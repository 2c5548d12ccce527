/*
 * Marks a shop button with the car it sells; each time the object is enabled, the pinkLambo button
 * hides itself while dynamic_rateus is true.
 */
using UnityEngine;

public class PurchaseButtons : MonoBehaviour {

	/// <summary>
	/// Unity serializes enum fields as integers, so inserting a member mid-list shifts every later
	/// car's value in saved myType fields.
	/// </summary>
	public enum allPurchasableCars
	{
		pinkLambo,
		porsche,
		miniTruck,
		combo,
        cadillac,
        merc,
        camero,
        nissan_gtr,
        aston_martin_db5,
        chev_s10,
        hummer,
        shelby_kr_pro,
        silvia_s13r,
        bmw_gt3,
        r8,
        range_rover,
        ferrari_458,
        mc_laren,
        agera,
        Dodge_charger
	}
    public allPurchasableCars myType;
    public bool isRateUsButton;
 
	void OnEnable () {

        if (myType == PurchaseButtons.allPurchasableCars.pinkLambo)
        {
            print("lambo rate status " + GameConstants.dynamic_rateus);
            if (GameConstants.dynamic_rateus)
            {
                print("there");
                this.gameObject.SetActive(false);
            }
        }
	}
	// Update is called once per frame
	void Update () {

	}

	
}
