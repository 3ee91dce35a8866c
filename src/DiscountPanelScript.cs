using UnityEngine;

/// <summary>
/// The result screen's jet offer: shows the jet's sprite and its price.
/// </summary>
public class DiscountPanelScript : MonoBehaviour {

	public tk2dSprite planeSprite;
	public TextMesh priceText;

	public void showDetails(Constant.PlayerPlane plane) {
		planeSprite.SetSprite(PlayerEntity.GetPlaneSpriteName(plane));
		priceText.text = Constant.getPlaneUnlockPrice(plane).ToString();
	}
}
