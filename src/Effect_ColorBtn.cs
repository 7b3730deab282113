/*
 * Holds one colour option's data (id, price, particle colour, mask) and forwards its button's
 * click to the OnClick callback; without a callback the click does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Effect_ColorBtn : MonoBehaviour {

    public int id;
    public int price;

    public ParticleColor particleColor;

    public Button colorBtn;

    public GameObject mask;

    [HideInInspector]
    public bool isBougth;

    [HideInInspector]
    public bool isWore;

    public System.Action OnClick;

	private void Awake()
    {
        colorBtn.onClick.AddListener(() =>
        {
            if (OnClick != null)
            {
                OnClick();
            }
        });
    }

}
