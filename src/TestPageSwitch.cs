/*
 * Shows one child of this object at a time. ShiftPage moves by an offset and wraps past either end
 * to the first or last page instead of using modulo.
 */
using UnityEngine;

public class TestPageSwitch : MonoBehaviour 
{
	private int currentPage;

	void Start () 
	{
		ShowPage();
	}
	
	public void ShiftPage(int offset)
	{
		currentPage += offset;	
		// With 3 children, page 2 plus an offset of 2 gives 4, which resets to 0 rather than 1.
		if (currentPage >= transform.childCount)
		{
			currentPage = 0;
		}
		else if (currentPage < 0)
		{
			currentPage = transform.childCount - 1;	
		}
		
		ShowPage();
	}
	
	private void ShowPage()
	{
		int index = 0;
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(index == currentPage);
			index++;
		}
	}
}
