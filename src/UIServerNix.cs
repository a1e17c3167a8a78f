using UnityEngine;

// The page server of a scene's UI. Its children are the pages and the overlays (mostly CPanelNix
// panels); an overlay "X" may also be the child "PopupX".
public class UIServerNix : MonoBehaviour
{
	public static UIServerNix main;

	// The page shown at start is set in the scene.
	public string _currentPage = string.Empty;
	public string goBackToPage = string.Empty;

	void Awake()
	{
		main = this;
	}

	// Hides the current page and the overlays shown over it, and shows the named one. _currentPage is
	// set first because the panel broadcasts it when it is shown.
	public void ShowPage(string page)
	{
		if (page != _currentPage)
			Show(_currentPage, false);
		foreach (Transform t in transform)
			if (t.gameObject.activeSelf && t != Page(page) && t.GetComponent<CPanelNix>() != null)
				t.GetComponent<CPanelNix>().SetActive(false);
		_currentPage = page;
		Show(page, true);
	}

	public void ShowPage(string page, string back)
	{
		goBackToPage = back;
		ShowPage(page);
	}

	// Overlays leave _currentPage as it is.
	public void ShowPageOver(string page)
	{
		Show(page, true);
	}

	public void HidePageOver(string page)
	{
		Show(page, false);
	}

	Transform Page(string page)
	{
		if (string.IsNullOrEmpty(page))
			return null;
		Transform t = transform.Find(page);
		if (t == null)
			t = transform.Find("Popup" + page);
		return t;
	}

	void Show(string page, bool on)
	{
		Transform t = Page(page);
		// A page that is already hidden is left alone, so its move-out does not play again.
		if (t == null || (!on && !t.gameObject.activeSelf))
			return;
		CPanelNix panel = t.GetComponent<CPanelNix>();
		if (panel != null)
			panel.SetActive(on);
		else
			t.gameObject.SetActive(on);
	}
}
