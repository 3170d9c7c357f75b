using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component Text of Text component in GameObject for one of current languages.
/// </summary>
[RequireComponent(typeof(Text))]
public class TextLocalizator : MonoBehaviour {

	/// <summary>
	/// Cached componentit"s Text component.
	/// </summary>
    private Text m_text;

	private string text {
		set {
			// The Text component is looked up lazily on the first assignment and cached for every
			// later one.
			if (m_text == null) {
				m_text = GetComponent<Text>();
			}
			m_text.text = value;
		}
	}

	/// <summary>
	/// Key in XML file.
	/// </summary>
	public string key;
	/// <summary>
	/// Get localized string in OnEnable() so that full localized strings are available all the time.
	/// </summary>
	void OnEnable () {
		// The text is fetched again every time the object is enabled, and a key that is not found
		// shows an empty string.
		text = LocalizationManager.Instance.GetLocalText(key);
	}
}
