/*
 * When enabled, maps the configured style to the ApplicationChrome status bar state. Default and
 * Opaque both show the bar, and Translucent draws it over the content.
 */
using UnityEngine;

    public class StatusBarHidden : ScriptableObject
	{

		[SerializeField] private bool HideStatusBar;
		[SerializeField] private Style style = Style.Default;

		private enum Style
		{
			Default,
			Translucent,
			Opaque
		}

		private void OnEnable()
		{
			HideStatusBar = false;
			if (!HideStatusBar)
			{
				switch (style)
				{
				case Style.Default:
				case Style.Opaque:
					ApplicationChrome.statusBarState = ApplicationChrome.States.Visible;
					break;
				case Style.Translucent:
					ApplicationChrome.statusBarState = ApplicationChrome.States.TranslucentOverContent;
					break;
				}
			}
			else
			{
				ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
			}
		}

	}
