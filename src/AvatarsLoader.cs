/*
 * Fetches profile pictures through the Facebook Graph API and hands them to callers as Textures.
 * The player's own picture is kept in myAvatar, and other users' pictures are kept in
 * cachedAvatars, which is emptied on Awake and whenever the main menu scene loads. Callers who ask
 * for the same picture while it is loading are queued, and only the first one starts LoadPicture.
 * LoadPicture asks the API for the picture's URL, reads it from the JSON reply and downloads the
 * image in a coroutine. When the user is not logged in, callers get noAvatar at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AvatarsLoader : MonoBehaviour {

	class AvatarRequest
	{
		public Action<Texture> callback;
		public string userId;

		public AvatarRequest(string userId, Action<Texture> callback)
		{
			this.userId = userId;
			this.callback = callback;
		}
	}

	class CachedAvatar
	{
		public string userId;
		public Texture texture;

		public CachedAvatar(string userId, Texture texture)
		{
			this.userId = userId;
			this.texture = texture;
		}
	}

	[SerializeField]
	Texture noAvatar;

	public static AvatarsLoader Instance;

	bool isLoadingMyAvatar;
	Texture myAvatar;
	List<Action<Texture>> myAvatarCallbacks;

	List<AvatarRequest> avatarRequests;
	List<CachedAvatar> cachedAvatars;

	/// <summary>
	/// Returning to the main menu drops other users' pictures so they are fetched again later,
	/// while the player's own avatar is kept.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		if(level == SceneInfo.MainMenuSceneIndex)
			ClearCachedAvatars();
	}

	void Awake()
	{
		Instance = this;
		isLoadingMyAvatar = false;
		myAvatar = null;
		myAvatarCallbacks = new List<Action<Texture>>();
		avatarRequests = new List<AvatarRequest>();
		ClearCachedAvatars();
	}

	/// <summary>
	/// The callback may run at once (cached or logged out) or later when the download finishes.
	/// </summary>
	public void GetMyAvatar(Action<Texture> textureCallback)
	{
		if(myAvatar != null)
		{
			textureCallback(myAvatar);
			return;
		}

		if(!FB.IsLoggedIn)
		{
			textureCallback(noAvatar);
			return;
		}

		myAvatarCallbacks.Add(textureCallback);

		// Only the first queued caller starts a load, and the result loop below serves every
		// caller added meanwhile.
		if(isLoadingMyAvatar)
			return;

		isLoadingMyAvatar = true;

		LoadPicture(GetPictureURL("me", 128, 128), (result) => {

			for(int i = 0 ; i < myAvatarCallbacks.Count ; i++)
			{
				myAvatar = result;
				myAvatarCallbacks[i].Invoke(result);
				isLoadingMyAvatar = false;
			}

			// The queue is replaced so that a later call after a finished load starts from an
			// empty list.
			myAvatarCallbacks = new List<Action<Texture>>();
		});
	}

	public void GetAvatar(string userId, Action<Texture> textureCallback)
	{
		// A null or empty id returns without ever invoking the callback.
		if(string.IsNullOrEmpty(userId))
			return;

		for(int i = 0 ; i < cachedAvatars.Count ; i++)
		{
			if(cachedAvatars[i].userId == userId)
			{
				textureCallback(cachedAvatars[i].texture);
				return;
			}
		}

		if(!FB.IsLoggedIn)
		{
			textureCallback(noAvatar);
			return;
		}

		// Every request is queued, but a load starts only for the first one per id; for example,
		// two calls for "42" give two entries and one LoadPicture.
		bool requestFound = false;

		for(int i = 0 ; i < avatarRequests.Count ; i++)
		{
			if(avatarRequests[i].userId == userId)
			{
				requestFound = true;
				break;
			}
		}

		avatarRequests.Add(new AvatarRequest(userId, textureCallback));

		if(requestFound)
			return;

		LoadPicture(GetPictureURL(userId, 64, 64), (result) => {

			// The result, including noAvatar after an API error, is cached, and each waiting
			// request for this id is answered and removed.
			for(int i = 0 ; i < avatarRequests.Count ; i++)
			{
				if(avatarRequests[i].userId == userId)
				{
					cachedAvatars.Add(new CachedAvatar(userId, result));
					avatarRequests[i].callback(result);
					avatarRequests.RemoveAt(i);
					// Stepping back keeps the index on the element that RemoveAt shifted into this
					// slot.
					i--;
				}
			}
		});
	}

	IEnumerator LoadPictureEnumerator(string url, Action<Texture> callback)
	{
		using (WWW www = new WWW(url))
		{
			yield return www;
			callback(www.texture);
		}
	}

	void LoadPicture(string url, Action<Texture> callback)
	{
		FB.API(url, HttpMethod.GET, delegate (IGraphResult result) 
		{
			// On an API error the waiters get noAvatar, which also ends the in-flight load.
			if (result.Error != null)
			{
				Debug.LogError(result.Error.ToString());
				callback(noAvatar);
				return;
			}

			JSONNode nodeResult = JSON.Parse(result.RawResult);
			// Because redirect=false is sent, the reply is JSON holding the image address under
			// data.url rather than the image itself.
			string pictureURL = nodeResult["data"]["url"].Value;
			StartCoroutine(LoadPictureEnumerator(pictureURL, callback));
		});
	}



	/// <summary>
	/// For example, ("me", 128, 128) yields
	/// "/me/picture?g&amp;width=128&amp;height=128&amp;redirect=false".
	/// </summary>
	public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null) 
	{
		string url = string.Format("/{0}/picture", facebookID);
		string query = width != null ? "&width=" + width.ToString() : string.Empty;
		query += height != null ? "&height=" + height.ToString() : string.Empty;
		query += type != null ? "&type=" + type : string.Empty;
		query += "&redirect=false";
		if (query != string.Empty)
		{
			url += ("?g" + query);
		}
		return url;
	}

	public void ClearMyCachedAvatar()
	{
		myAvatar = null;
	}

	void ClearCachedAvatars()
	{
		cachedAvatars = new List<CachedAvatar>();
	}
}
