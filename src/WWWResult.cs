/*
 * Wraps a finished WWW response: WWWResult decrypts the body and parses it as JSON, while WWWError
 * decrypts and parses it again to classify failures. A transport error counts as a network error,
 * but an "Error" object in the reply overrides it as a server error with its id and desc.
 */
using System;
using UnityEngine;
using SimpleJSON;

public class WWWResult {
	
	public WWWError error;
	public JSONNode jsonNode;
	public string text;
	
	public WWWResult(WWW _www){
		error = new WWWError(_www);
		
		text = Cryptographer.Decrypt(_www.text);
		jsonNode = JSON.Parse(text);
	}
}

public class WWWError {
	public bool hasError;
	public bool isNetworkError;
	public int id;
	public string description;
	
	public WWWError(WWW www){

		if(!String.IsNullOrEmpty(www.error)){
			hasError = true;
			isNetworkError = true;
			id = -1;
			description = www.error;
			Log.Simple("WWWResult Error: " + www.error);
		}

		string wwwText = Cryptographer.Decrypt(www.text);

		ParseResultText(wwwText);

		// ParseResultText runs first and clears isNetworkError when the reply carries an "Error"
		// object, so the dialogue appears only for transport failures without one.
		if(isNetworkError){
			NetworkCommunicator.Instance.ShowNoConnectionDialogue(true);
		}
	}

	private void ParseResultText(string wwwText){
		if(string.IsNullOrEmpty(wwwText)){
			Log.Error("Empty result text");
			return;
		}

		JSONNode node = JSON.Parse(wwwText);
		if(node == null){
			Log.Error("node == null");
			return;
		}

		if(!String.IsNullOrEmpty(node["Error"].ToString())){
			Log.Error("Answer Has Error: " + wwwText);
			hasError = true;
			isNetworkError = false;
			id = node["Error"]["id"].AsInt;
			description= node["Error"]["desc"].Value;
		}
	}
}
