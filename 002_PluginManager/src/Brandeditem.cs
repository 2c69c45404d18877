/*
 * On Start, fetches the branding texture for this object's placement and shows it as a sprite on a
 * UI Image or, when there is no Image, as the main texture of the mesh material.
 */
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

	private void ApplyImage()
	{
		Image image = GetComponent<Image>();
		MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
		Texture2D texture = null;
		if (SingleTon<Branding>.Instance != null)
		{
			texture = SingleTon<Branding>.Instance.GetTextureByType(itemType);
		}
		// An Image takes precedence: when one is present the MeshRenderer is never touched, even
		// if no texture was found.
		if (image != null)
		{
			if (texture != null)
			{
				// The sprite spans the whole texture, with its pivot at the bottom-left corner
				// (Vector2.zero).
				image.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
			}
		}
		else if (meshRenderer != null && texture != null)
		{
			meshRenderer.material.SetTexture("_MainTex", texture);
		}
	}

	private void Update()
	{
	}
}
