// Stand-in for Unity's EventSystem: the current one and the selected object; the pointer input itself comes from the host (Hosting.UIInput).
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		GameObject selected;

		public static EventSystem current { get; set; }

		public bool alreadySelecting { get; private set; }

		protected override void OnEnable() { current = this; }

		protected override void OnDisable() { if (current == this) current = null; }

		public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (alreadySelecting || this.selected == selected) return;
			alreadySelecting = true;
			ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.deselectHandler);
			this.selected = selected;
			ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
			alreadySelecting = false;
		}
	}
}
