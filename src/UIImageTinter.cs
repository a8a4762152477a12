using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tints its image's material with two colours of the game's palette.
/// </summary>
public class UIImageTinter : MonoBehaviour
{
	/// <summary>
	/// The palette: one colour per GlobalColours member, in the enum's order.
	/// </summary>
	public static readonly Color[] s_Palette =
	{
		new Color(0.72f, 0.87f, 0.96f), new Color(0.58f, 0.79f, 0.93f), new Color(0.44f, 0.71f, 0.90f),		// BlueLight1-3
		new Color(0.20f, 0.53f, 0.84f), new Color(0.13f, 0.42f, 0.73f), new Color(0.08f, 0.31f, 0.58f),		// Blue1-3
		new Color(1.00f, 0.86f, 0.66f), new Color(1.00f, 0.78f, 0.52f), new Color(1.00f, 0.70f, 0.38f),		// OrangeLight1-3
		new Color(0.98f, 0.58f, 0.20f), new Color(0.91f, 0.47f, 0.11f), new Color(0.80f, 0.37f, 0.05f),		// Orange1-3
		new Color(0.97f, 0.70f, 0.80f), new Color(0.93f, 0.51f, 0.67f), new Color(0.85f, 0.33f, 0.53f),		// Pink1-3
		new Color(0.98f, 0.93f, 0.82f), new Color(0.94f, 0.86f, 0.70f), new Color(0.87f, 0.77f, 0.58f), new Color(0.76f, 0.65f, 0.47f),		// Buff1-4
		new Color(0.45f, 0.76f, 0.30f), new Color(0.35f, 0.66f, 0.22f), new Color(0.25f, 0.55f, 0.16f), new Color(0.17f, 0.43f, 0.11f),		// Green1-4
		new Color(0.80f, 0.93f, 0.64f), new Color(0.70f, 0.88f, 0.51f), new Color(0.60f, 0.83f, 0.40f),		// GreenLight1-3
		new Color(0.93f, 0.33f, 0.31f), new Color(0.84f, 0.24f, 0.22f), new Color(0.72f, 0.16f, 0.15f), new Color(0.58f, 0.10f, 0.10f),		// Red1-4
		new Color(0.85f, 0.78f, 0.95f), new Color(0.76f, 0.66f, 0.91f), new Color(0.67f, 0.55f, 0.86f),		// VioletLight1-3
		new Color(0.55f, 0.40f, 0.78f), new Color(0.45f, 0.31f, 0.68f), new Color(0.36f, 0.23f, 0.57f), new Color(0.27f, 0.16f, 0.45f),		// Violet1-4
		new Color(1.00f, 0.93f, 0.76f), new Color(0.99f, 0.88f, 0.67f),		// Background1-2
		new Color(0.20f, 0.16f, 0.13f),		// Face1
		new Color(1.00f, 1.00f, 1.00f),		// White
	};

	public Image m_Image;

	/// <summary>
	/// The main colour fills the image and the second colour its detail.
	/// </summary>
	public void AssignMaterialColors(GlobalColours mainColour, GlobalColours secondColour)
	{
		m_Image.material.SetColor("_Color", s_Palette[(int)mainColour]);
		m_Image.material.SetColor("_SecondaryColor", s_Palette[(int)secondColour]);
	}
}
