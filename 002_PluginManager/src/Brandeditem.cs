using UnityEngine;
using UnityEngine.UI;
public class Brandeditem : MonoBehaviour
{
	public Branding.BrandPlacement itemType;

	private void Awake()
	{
		Branding instance = SingleTon<Branding>.Instance;
	}

	private void Start()
	{
		ApplyImage();
	}

	/// <summary>
	/// An Image takes priority over a MeshRenderer. With no texture, the existing sprite or
	/// material stays as it is.
	/// </summary>
	private void ApplyImage()
	{
		Image component = GetComponent<Image>();
		MeshRenderer component2 = GetComponent<MeshRenderer>();
		Texture2D texture2D = null;
		if (SingleTon<Branding>.Instance != null)
		{
			texture2D = SingleTon<Branding>.Instance.GetTextureByType(itemType);
		}
		if (component != null)
		{
			if (texture2D != null)
			{
				Sprite sprite = component.sprite;
				// The rect covers the whole texture, and the zero pivot puts the origin at the
				// bottom-left corner.
				component.sprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), Vector2.zero);
			}
		}
		else if (component2 != null && texture2D != null)
		{
			// Reading .material gives this renderer its own material copy, so other users of the
			// shared material are not changed.
			component2.material.SetTexture("_MainTex", texture2D);
		}
	}

	private void Update()
	{
	}
}
