using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One product slot of the IAP store; its buy button calls back with the product's SKU.
/// </summary>
public class ItemIap : MonoBehaviour
{
    public Text m_txtName;
    public Text m_txtCoin;
    public Text m_txtPrice;
    public Image m_icon;
    public Button m_btnBuy;

    string m_sku;
    Action<string> m_callback;
    bool m_listened = false;

    public void SetItem(IAPInfo info) {
        m_sku = info.m_sku;
        m_txtName.text = info.m_name;
        m_txtCoin.text = info.m_coin.ToString();
        m_icon.sprite = info.m_icon;
    }

    public void SetPriceString(string price) {
        m_txtPrice.text = price;
    }

    public void SetClickCallback(Action<string> callback) {
        m_callback = callback;
        if (!m_listened) {
            m_btnBuy.onClick.AddListener(onBuy);
            m_listened = true;
        }
    }

    void onBuy() {
        m_callback(m_sku);
    }
}
