/*
 * Registry of mail sources. Awake collects the IMail component from each serialized GameObject and
 * keeps the list sorted by descending priority. Callers poll availability and receive newly
 * instantiated prefabs of the available mails, which they must pass back to ReturnMails.
 * OnMailsUpdate tells listeners when availability changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class MailSystem : MonoBehaviour {
	public static MailSystem instance;

	[SerializeField, IMailAttribute] List<GameObject> imailsGOs;
	List<IMail> imails;

	public static System.Action OnMailsUpdate;
	private bool lastMailsState;

	#region interface
	
	public interface IMail {
		//is mail available
		bool IsMailAvailable();
		string GetPrefabResource();
		//higher value => priority
		int GetPriority();
	}
	
	#endregion
	
	private void Awake() {
		instance = this;
		imails = new List<IMail>();

		for(int i=0; i<imailsGOs.Count; i++) {
			AddMail(imailsGOs[i].GetComponent<IMail>());
		}
		SortMails();
	}

	/// <summary>
	/// Whether any mail is available; a change since the last check is told through MailUpdate.
	/// </summary>
	public bool CheckForMails() {
		// lastMailsState starts false, so the first check that finds an available mail fires
		// MailUpdate.
		bool mailsState = imails.Exists(mail => mail.IsMailAvailable());
		if (mailsState != lastMailsState) {
			lastMailsState = mailsState;
			MailUpdate();
		}
		return mailsState;
	}

	/// <summary>
	/// Returns the highest priority among available mails, or 0 when none is available; for
	/// example, available priorities 0 and 10 give 10.
	/// </summary>
	public int CheckForMailsPriority() {
		int priority = 0;

		for (int i = 0; i < imails.Count; i++) {
			if (imails[i].IsMailAvailable() && (imails[i].GetPriority() > priority)) {
				priority = imails[i].GetPriority();
			}
		}

		return priority;
	}

	#region singleton

	public List<GameObject> GetMails () {
		List<GameObject> availableMails = new List<GameObject> ();
		foreach (IMail mail in imails) {
			if (mail.IsMailAvailable()) {
				// Each call instantiates new objects in sorted order, and the caller owns them
				// until it calls ReturnMails.
				availableMails.Add(ResourcesHandler.Instantiate(mail.GetPrefabResource()));
			}
		}
		return availableMails;
	}

	public void ReturnMails (List<GameObject> mails) {
		foreach (GameObject mail in mails) {
			ResourcesHandler.Destroy (mail);
		}
	}

	public void MailUpdate() {
		if (OnMailsUpdate != null) {
			OnMailsUpdate ();
		}
	}

	#endregion

	#region IMail

	public void AddMail (IMail mail) {
		imails.Add(mail);
		SortMails ();
		CheckForMails();
	}
	public void RemoveMail (IMail mail) {
		imails.Remove(mail);
		CheckForMails();
	}

	void SortMails() {
		imails.Sort (new IMailComparer ());
	}

	public class IMailComparer: IComparer<IMail> {
		public int Compare(IMail x, IMail y) {
			// Negating the comparison sorts higher priorities first, for example 10 before 0.
			return -x.GetPriority().CompareTo(y.GetPriority());
		}
	}
	#endregion
}
