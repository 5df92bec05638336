// Stand-in for the EZ GUI package: the members the scripts call, working, with what they hold kept
// readable for the host's screen. Nothing is drawn.

public class SpriteText : UnityEngine.MonoBehaviour
{
	public string Text = "";
}

public class PackedSprite : UnityEngine.MonoBehaviour
{
	public bool hidden;

	public virtual void Hide(bool tf)
	{
		hidden = tf;
	}
}

public class UIPanelManager : UnityEngine.MonoBehaviour
{
	// the panel in front
	public string current;

	public virtual void BringIn(string panelName)
	{
		current = panelName;
	}
}

public class UIStateToggleBtn : UnityEngine.MonoBehaviour
{
	public string StateName = "On";

	public virtual void SetToggleState(string stateName)
	{
		StateName = stateName;
	}
}
