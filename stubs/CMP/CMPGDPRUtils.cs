// Stand-in for the CMP SDK's GDPR helper: keeps and prints the consent it is told.
using UnityEngine;

public class CMPGDPRUtils
{
	bool agreedAdStayInformed;

	public static CMPGDPRUtils Instance { get; } = new CMPGDPRUtils();

	public void setGDPRAgreedAdStayInformed(bool agreed)
	{
		agreedAdStayInformed = agreed;
		Debug.Log("CMP: agreed to personalised adverts: " + agreed);
	}
}
