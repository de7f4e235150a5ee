/*
 * Plain holder for one event ranking: the player's own score, rank, ID and name, whether the
 * player is ranked, event start and play flags, event ID, period and URL, and three lists of IDs,
 * names and scores.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tag 이벤트 랭킹 데이터.
/// </summary>
public class tagEventRankData
{
	public int    MY_SCORE		= 0;
	public bool	  IS_MY_RANK	= false;
	public int    MY_RANK		= 0;

	public bool EventPlay		= false;
	public bool EventStart		= false;

	public List<string> ID		= new List<string>();
	public List<string> NAME	= new List<string>();
	public List<int>    SCORE	= new List<int>();

	public string MY_ID			= string.Empty;
	public string MY_NAME		= string.Empty;

	public string EventID		= string.Empty;
	public string PERIOD		= string.Empty;
	public string EventURL		= string.Empty;
}
