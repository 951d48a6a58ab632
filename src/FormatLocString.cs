/*
 * Fills the Text with formatString passed through XUtils.Translate and then formatted with arg as
 * {0}.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
[AddComponentMenu("Utilities/FormatLocString")]
public class FormatLocString : MonoBehaviour
{
	private void Start()
	{
		// Runs once, so later changes to arg are not shown.
		base.GetComponent<Text>().text = string.Format(XUtils.Translate(this.formatString), this.arg);
	}

	public string formatString;

	public string arg;
}
