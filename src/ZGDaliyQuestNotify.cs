/*
 * Shows a notice for the accepted quest. OnOpen shows the group and finds, among the quests
 * ZGDataContainer.GetQuest returns for the player's ATT value, the one whose Code matches. It then
 * writes "played / target" and the quest name. Refresh redraws the same text from the remembered
 * quest, and OnClose hides the group.
 */
using UnityEngine;


[System.Serializable]
public class ZGDaliyQuestNotify
{
	public GameObject _groupObject;

	public NGUILabelChange _nameLabel;
	public UILabel _countLabel;

	/// <summary>
	/// Kept between calls so Refresh can redraw without a new lookup; when a later OnOpen finds no
	/// match, the previous quest stays set.
	/// </summary>
	private tagDaliyQuestData _quest;
	
	public void OnOpen(string code)
	{
		
		if(string.IsNullOrEmpty(code))
		{
			return;
		}

		if(_groupObject != null)
		{
			_groupObject.gameObject.SetActive(true);
		}
		
		//태그데이터를 찾는다.

		tagDaliyQuestData[] quests = ZGDataContainer.GetQuest(ZGPlayer.player._playerData.ATT);

		for(int i = 0; i < quests.Length; i++)
		{
			if(quests[i].Code.Equals(code))
			{
				_quest = quests[i];
				break;
			}
		}
		
		//text 출력.
		if(_countLabel != null && _quest != null && _nameLabel != null) 
		{
			_countLabel.text = string.Format("{0} / {1}", 
			                                 ZGExcelLoader_DailyQuest.QuestPlayCount, 
			                                 _quest.Value);
			
			_nameLabel.Set(_quest.Code);
		}
	}
	


	public void Refresh()
	{
		if(_countLabel != null && _quest != null && _nameLabel != null) 
		{
			_countLabel.text = string.Format("{0} / {1}", 
			                                 ZGExcelLoader_DailyQuest.QuestPlayCount, 
			                                 _quest.Value);

			_nameLabel.Set(_quest.Code);
		}
	}


	public void OnClose()
	{
		if(_groupObject != null)
		{
			_groupObject.gameObject.SetActive(false);
		}
	}
}
