/*
 * Shows the character just drawn from a box. Open plays a sound and, if the code is found, fills
 * sprite, name and grade icons. It then shows the panel and closes it after three seconds unless
 * closed earlier.
 */
using UnityEngine;
using System.Collections;

public class ZGTakeCharacterUI : MonoBehaviour 
{
	public UISprite _knight;
	public GameObject[] _grade;
	public UILabel _name;
	public Transform _gradeGridTRS;


	public void Open(string CharacerCode)
	{
		ZGSoundMgr.PlaySound("box_open2");
		
		ZGExcelData_Knight knightData = ZGDataContainer.GetKnightData(CharacerCode);
		
		if(knightData != null)
		{
			_knight.spriteName = knightData.NAME;
			
			_name.text = ZGLocalize.Text(knightData.UI_NAME);
			
			for(int i=0; i < _grade.Length; i++)
			{
				_grade[i].SetActive(i < knightData.GRADE);
			}
			
			// Centres the grade row, e.g. GRADE 3 gives 2*75*0.5 + 50 = 125, so x is -125.
			float gradeGridOffset = ((knightData.GRADE-1) * 75.0f) * 0.5f + 50.0f;
			_gradeGridTRS.localPosition = new Vector3(-gradeGridOffset, -350,0);
			
		}
		
		gameObject.SetActive(true);
		
		// Restarts the timer so reopening always gets the full three seconds.
		StopAllCoroutines();
		StartCoroutine(AutoClose());
	}
	
	IEnumerator AutoClose()
	{
		yield return new WaitForSeconds(3);
		
		Clk_Close();
	}

	public void Clk_Close()
	{
		gameObject.SetActive(false);
	}
}
