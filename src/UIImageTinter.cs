using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tints an image with two palette colours. (Skeleton: filled under issue 3.)
/// </summary>
public class UIImageTinter : MonoBehaviour
{
	public Image m_Image;

	public void AssignMaterialColors(GlobalColours mainColour, GlobalColours secondColour)
	{
	}
}
