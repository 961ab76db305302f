/*
 * Wraps Unity WWW GET and POST requests behind a single instance. Each request sets the busy flag
 * and starts a coroutine that waits for the response. On completion it stores the response in Www,
 * clears the flag and calls reqEnd. All requests share the one busy flag, the one stored result
 * and the one callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Html : app.util.Behaviour
{
	public delegate void ReqEndFunc (WWW www);
	public ReqEndFunc m_ReqEndFunc;
	
	static private Html m_Instance;
	private bool m_IsBusy;
	private WWW m_Www;

	public ReqEndFunc reqEnd { get{return m_ReqEndFunc;} set{m_ReqEndFunc = value;} }
	/// <summary>
	/// Assigned in Awake, so it is null before any instance has awoken and points to the latest one
	/// afterwards.
	/// </summary>
	static public Html Instance { get{return m_Instance;} set{m_Instance = value;} }
	public bool IsBusy { get{return m_IsBusy;} set{m_IsBusy = value;} }
	public WWW Www { get{return m_Www;} set{m_Www = value;} } 

	
	//************************************************
	// Awake
	//------------------------------------------------
	void Awake(){

		m_Instance	= this;
	}
	
	//************************************************
	// GET通信
	//------------------------------------------------
	public WWW GET(
		string url)
	{
		m_IsBusy = true;
				
		WWW www = new WWW(url);
		StartCoroutine(WaitForRequest(www));
		
		return www;
	}
	
	public WWW POST(
		string url, 
		Dictionary<string, string> post)
	{
		m_IsBusy = true;
				
		WWWForm form = new WWWForm();
		
		// Each dictionary entry becomes one form field, so an empty dictionary still sends a POST
		// with an empty form.
		foreach(KeyValuePair<string, string> post_arg in post)
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}
		
		WWW www = new WWW(url, form);
		StartCoroutine(WaitForRequest(www));
		
		return www;
	}
	
	//************************************************
	// 通信終了監視
	//------------------------------------------------
	private IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		
		if(www.error == null)
		{
		}
		else {
			Debug.Log("WWW Error: "+ www.error);
		}

		m_Www = www;
		m_IsBusy = false;
		
		if(m_ReqEndFunc != null)
		{
			m_ReqEndFunc(m_Www);
		}
	}
}
