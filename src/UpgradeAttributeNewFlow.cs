using UnityEngine;

/// <summary>
/// One upgrade row of the hangar: shows the level bought of its attribute for the selected jet.
/// </summary>
public class UpgradeAttributeNewFlow : MonoBehaviour {

	public Constant.Upgrades attribute;
	public TextMesh levelText;

	public void resetAttributeValue() {
		levelText.text = PreferenceManager.GetUpgradeBought(PreferenceManager.getSelectedPlane(), attribute).ToString();
	}
}
