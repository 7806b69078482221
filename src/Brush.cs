/*
 * Shows the brush marker at a block's world position with a color picker below it. The picker
 * hides the block matching the current color, and a chosen color is passed to the skill manager.
 */
using UnityEngine;

public class Brush : MonoBehaviour {

	public GameObject selectPanel;

	public GameObject brush;

	public GameObject[] blocks;

	private void OnEnable()
	{
		ResetPanel();
	}

	private void ResetPanel()
	{
		brush.SetActive(false);
		selectPanel.SetActive(false);
		for (int i = 0; i < blocks.Length; i++)
		{
			blocks[i].SetActive(true);
		}
	}

	private void ShowSelectPanel(Vector3 pos,int colorId)
	{
		blocks[colorId].SetActive(false);
		selectPanel.SetActive(true);
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(pos);
		// Integer math keeps the picker 113/480 of the screen width from each edge. For example,
		// at 960 pixels wide x is clamped to 226..734. The panel is placed 150 pixels below the
		// point.
		float x = Mathf.Clamp(screenPoint.x, 113*Screen.width/480, Screen.width - 113 *Screen.width/480);
		selectPanel.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(x, screenPoint.y-150f, screenPoint.z));
	}

	public void ShowBrush(Vector3 pos,int colorId)
	{
		ResetPanel();
		brush.SetActive(true);
		brush.transform.position = pos;
		ShowSelectPanel(pos, colorId);
	}

	public void OnBlockButton(int colorId)
	{
		Managers.mSkillManager.ReleaseBrushSkill(colorId);
	}
}
