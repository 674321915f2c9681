/*
 * Serializable data for one store product; ItemIap displays it and reports its SKU.
 */
using UnityEngine;

[System.Serializable]
public class IAPInfo
{
    public string m_sku;
    public string m_name;
    public int m_coin;
    public Sprite m_icon;
}
