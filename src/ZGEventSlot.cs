/*
 * Fills three UILabel fields with one row's rank, name and score, formatting both numbers with
 * group separators and a fixed suffix.
 */
using UnityEngine;

public class ZGEventSlot : MonoBehaviour
{
	public UILabel _rank;

	public UILabel _name;

	public UILabel _score;

	public void SetSlot(int rank, string name, int score)
	{
		this._rank.text = ZGLog.Msg(new string[]
		{
			string.Format("{0:n0}", rank),
			"위"
		});
		this._name.text = name;
		this._score.text = ZGLog.Msg(new string[]
		{
			string.Format("{0:n0}", score),
			"점"
		});
	}
}
