using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One supply slot of the store (a toggle of the store's group).
/// </summary>
public class ItemSupply : MonoBehaviour
{
    public Image m_icon;
    public Text m_txtName;
    public Text m_txtPrice;

    public void SetSupply(SupplyInfo info) {
        m_icon.sprite = info.m_icon;
        m_txtName.text = info.m_name;
        m_txtPrice.text = info.m_price.ToString();
    }
}
