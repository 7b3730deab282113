/*
 * A shop entry for buying coins. SellDetail holds the id, real-money price and coin amount. Start
 * writes the price and coins into the labels and forwards button clicks to Sell_Buy, so later
 * changes to sellDetail are not shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SellDetail{
    public string id;
    public float price;
    public float coin;
}

public class SellInfo : MonoBehaviour {

    [SerializeField]
    private Button m_buy;
    [SerializeField]
    private Text m_price;
    [SerializeField]
    private Text m_coin;

    public SellDetail sellDetail;

    public System.Action Sell_Buy;

    // Use this for initialization
    void Start () {
        m_coin.text = sellDetail.coin.ToString();
        m_price.text = "$ " + sellDetail.price.ToString();
        m_buy.onClick.AddListener(() =>
        {
            if (Sell_Buy != null) Sell_Buy();
        });        
    }
    
	
}
