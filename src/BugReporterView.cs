/*
 * Builds a user report through the assigned UserReportingScript and attaches a serialized copy of
 * the current game state when one exists. OnEnable makes the most recently enabled instance
 * reachable through the static Instance field.
 */
using System.IO;
using Assets.Code.Manager;
using Unity.Cloud.UserReporting;
using UnityEngine;

public class BugReporterView : MonoBehaviour
{
	public UserReportingScript UserReportingScript;
	
	public static BugReporterView Instance;
	
	public void OnEnable()
	{
		Instance = this;
	}

	public void CreateUserReport(string title = "")
	{
		if(UserReportingScript == null)
			return;

		var attachements = new System.Collections.Generic.List<UserReportAttachment>();
		// A failure while serializing is only logged, so the report is still created, just without
		// the game state attachment.
		try
		{
			if(GameplayManager.GameplayLogic?.GameState != null)
			{
				SoldeLix serializer = new SoldeLix();
				using (var stream = new MemoryStream())
				{
					serializer.Serialize(stream, GameplayManager.GameplayLogic?.GameState);
					attachements.Add(new UserReportAttachment("GameState", "GameState.sav", "application/octet-stream", stream.ToArray()));
				}
			}
		}
		catch(System.Exception e)
		{
			Debug.Log("Error while sending bug report attachment - " + e.Message);
		}

		UserReportingScript.CreateUserReport(attachements, title);
	}
}
