/*
 * Declares the Facebook contract, started through IPluginModule: login state and user id, app
 * requests, invites, graph calls and sharing, which report back through completion handlers or
 * paired success and fail events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Valtanix.Plugins.Social {
	/// <summary>
	/// GET and POST are the only verbs GraphRequest can be given.
	/// </summary>
	public enum HTTPMethod {
		GET,
		POST
	}

	/// <summary>
	/// Facebook: login, invites, requests, graph calls and sharing.
	/// </summary>
	public interface IFacebook : IPluginModule {
		bool IsInitialized { get; }
		bool IsAvailable { get; }

		bool IsLoggedIn ();
		string GetUserId ();
		void Login ();
		void Logout ();

		void AppRequest (string message, string[] to, string data, string title, string[] excludeIds, int maxRecipents, Action<string, object> completionHandler);
		void Invite (string subject, string inviteMessage, string inviteLink);
		void Invite (string subject, string inviteMessage, string inviteLink, List<string> toFBUsers);
		/// <summary>
		/// The shorter overloads drop the parameters, then the verb; what they use instead is up to
		/// the implementation.
		/// </summary>
		void GraphRequest (string path, HTTPMethod httpMethod, Dictionary<string, object> parameters, Action<string, object> completionHandler);
		void GraphRequest (string path, HTTPMethod httpMethod, Action<string, object> completionHandler);
		void GraphRequest (string path, Action<string, object> completionHandler);
		void Share (string subject, string link, string pictureUrl, string shareMessage);
		/// <summary>
		/// Takes a Unity texture where Share takes a picture URL.
		/// </summary>
		void ShareWithTexture (string subject, string link, Texture2D picture, string shareMessage);
		void Like ();

		event Action Initialized;
		event Action<FacebookLoginResult> LoginSuccess;
		event Action LoginFail;
		event Action LogoutSuccess;
		event Action InviteSuccess;
		event Action InviteFail;
		event Action AppRequestSuccess;
		event Action AppRequestFail;
	}
}
