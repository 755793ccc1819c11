/*
 * Holds one outgoing request as a GET (URL only) or a POST (URL plus JSON body), chosen by which
 * constructor is used, along with its result callback and a failed flag. UpdateToken rewrites the
 * stored token wherever it appears in the URL or body.
 */
using System;
using SimpleJSON;
using UnityEngine;

public class SentCommand {
	public CommandType commandType{get; private set;}

	private string token;
	public string url{get; private set;}
	public string jsonString{get; private set;}
	public Action<WWWResult> result{get; private set;}

	public bool isFailed {get; private set;}

	public enum CommandType{
		POST,
		GET
	};

	public SentCommand(string token, string url, Action<WWWResult> result){
		commandType = CommandType.GET;
		this.token = token;
		this.url = url;
		this.result = result;
		this.isFailed = false;
	}

	public SentCommand(string token, string url, string jsonString, Action<WWWResult> result){
		commandType = CommandType.POST;
		this.token = token;
		this.url = url;
		this.jsonString = jsonString;
		this.result = result;
		this.isFailed = false;
	}

	public void UpdateToken(string newToken){
		// Without a stored token there is nothing to find, and string.Replace throws on an empty
		// search value.
		if(String.IsNullOrEmpty(token)){
			return;
		}

		if(commandType == CommandType.POST){
			jsonString = jsonString.Replace(token, newToken);
		}else{
			url = url.Replace(token, newToken);
		}
		// Keep the new token so a later update can locate and replace it again.
		token = newToken;
	}

	public void MarkFailed(){
		isFailed = true;
	}
}
