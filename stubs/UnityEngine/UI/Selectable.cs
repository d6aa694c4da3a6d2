// Stand-in for Unity's Selectable and Button: values and events; a pointer click (Hosting.UIInput) reaches them through ExecuteEvents.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		[SerializeField] bool m_Interactable = true;

		public Graphic targetGraphic { get; set; }

		/// <summary>
		/// Only stores the flag here, while Unity also clears the EventSystem selection when the
		/// selected object turns non-interactable.
		/// </summary>
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		protected override void Awake()
		{
			if (targetGraphic == null) targetGraphic = GetComponent<Graphic>();
		}

		/// <summary>Interactable itself and not blocked by a CanvasGroup on it or above it.</summary>
		public virtual bool IsInteractable() { return m_Interactable && CanvasGroup.Allows(gameObject, g => g.interactable); }

		public virtual void Select()
		{
			if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left && IsInteractable()) Select();
		}

		/// <summary>
		/// Empty here, as are OnSelect and OnDeselect, while Unity's versions update the pressed or
		/// selected state and its colour transition.
		/// </summary>
		public virtual void OnPointerUp(PointerEventData eventData) { }

		public virtual void OnSelect(BaseEventData eventData) { }

		public virtual void OnDeselect(BaseEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		void Press()
		{
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left) Press();
		}

		public virtual void OnSubmit(BaseEventData eventData) { Press(); }
	}

}
