using UnityEngine;

/// <summary>
/// Sits on the object tagged "textureloadertag"; its picture promotes the developer's other apps.
/// </summary>
public class TextureLoader : MonoBehaviour {

	public void OpenUrlOnClick()
	{
		AlertHandlerPlugin.GetInstance().OpenMoreAppsPage();
	}
}
