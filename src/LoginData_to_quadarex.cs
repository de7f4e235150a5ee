/*
 * Holds the credentials for one login. Each setter overwrites all four fields, so nothing from a
 * previous provider carries over, and read-only properties expose them.
 */
using UnityEngine;

public class LoginData_to_quadarex
{
	string	provider	 = string.Empty;
	string 	accoundID	 = string.Empty;
	string 	accountPwd	 = string.Empty;
	string	fbUserToken  = string.Empty;

	public void SetFacebook(string ID, string token)
	{
		provider 	= "facebook";
		accoundID 	= ID;
		accountPwd 	= string.Empty;
		fbUserToken = token;
	}

	public void Set1758(string ID, string Pwd)
	{
        provider 	= "quadarex";
		accoundID 	= ID;
		accountPwd 	= Pwd;
		fbUserToken = string.Empty;
	}
	
	public string Provider
	{
		get { return provider; } 
	}
	
	public string AccoundID
	{
		get { return accoundID; } 
	}
	
	public string AccountPwd
	{
		get { return accountPwd; }
	}
	
	public string FbUserToken
	{
		get { return fbUserToken; }
	}
}
