/*
 * Unity component whose public methods each send one sample event through the injected analytics
 * provider and log a line when the provider reports success; Start initializes the provider first.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Analytics.Test {
	public class TestAnalyticsController : MonoBehaviour {

		[Inject]
		public IAnalyticsProvider AnalyticsController { get; private set; }


		private void Start()
		{
			AnalyticsController.Initialize ();
		}

		public void SendErrorEvent()
		{
			var result = AnalyticsController.SendEvent(new ErrorEvent("INF_EVENT", ErrorEvent.ESeverity.Info, "This is an error example"));
			// With GameAnalyticsProvider the result is true even when analytics are disabled, so
			// the log line does not prove the event went out.
			if (result)
			{
				Debug.Log("Error event sent");
			}
		}

		public void SendResourceEvent()
		{
			// Substraction is sent to GameAnalytics as a sink flow.
			var result = AnalyticsController.SendEvent(new ResourceEvent(
				ResourceEvent.EType.Substraction, "Weapons", "Sword of Fire", 100, "Gold"
				));
			if (result)
			{
				Debug.Log("Resource event sent");
			}
		}

		public void SendBusinessEvent()
		{
			var result = AnalyticsController.SendEvent(new BusinessEvent("GEMS", "GEMS_PACK_100", 100.0f, "Gems", null, "RECEPIT_WHATEVER", null));
			if (result)
			{
				Debug.Log("Business event sent");
			}
		}

		public void SendDesignEvent()
		{
			var parameters = new Dictionary<string, string>()
			{
				{"CATEGORY_A", "1"},
				{"CATEGORY_B", "2"}
			};

			var categories = new List<string>()
			{ 
				"CATEGORY_A", "CATEGORY_B"
			};

			var result = AnalyticsController.SendEvent(new DesignEvent("DESIGN", parameters, categories, 10.0f));
			if (result)
			{
				Debug.Log("Design event sent");
			}
		}
	}
}
