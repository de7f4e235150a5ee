/*
 * Shows two reward images picked by language: the _image_ENG pair for English, and the _image_CN
 * pair for every other language. Clk_Open hides the rank view and registers Clk_Exit with
 * ZGUIManager's escape handling; Clk_Exit restores the rank view and removes that registration.
 */
using UnityEngine;

public class ZGRankRewardPopup : MonoBehaviour
{
	public Texture2D[] _image_ENG;
	public Texture2D[] _image_CN;

	public UITexture _texture_1;
	public UITexture _texture_2;

	public GameObject _rank;

	void OnEnable()
	{
		if(ZGLocalize.MyLanguge == SystemLanguage.English)
		{
			_texture_1.mainTexture = _image_ENG[0];
			_texture_2.mainTexture = _image_ENG[1];
		}
		else
		{
			_texture_1.mainTexture = _image_CN[0];
			_texture_2.mainTexture = _image_CN[1];
		}
	}

	public void Clk_Arrow()
	{
		// Each texture flips on its own, so the two alternate only if exactly one starts active.
		_texture_1.gameObject.SetActive(!_texture_1.gameObject.activeSelf);
		_texture_2.gameObject.SetActive(!_texture_2.gameObject.activeSelf);
	}



	public void Clk_Exit()
	{
		_rank.gameObject.SetActive(true);

		this.gameObject.SetActive(false);

		ZGUIManager.PopEscapeObject(Clk_Exit);
	}

	public void Clk_Open()
	{
		_rank.gameObject.SetActive(false);

		this.gameObject.SetActive(true);

		ZGUIManager.SetEscapeObject(Clk_Exit);
	}

}
