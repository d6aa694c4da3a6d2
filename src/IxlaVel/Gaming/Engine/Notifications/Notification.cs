namespace IxlaVel.Gaming.Engine.Notifications
{
	/// <summary>
	/// A message that NotificationCentre hands to the observers of its name.
	/// </summary>
	public class Notification
	{
		public object Sender { get; private set; }
		public string Name { get; private set; }
		public object Data { get; private set; }

		public Notification(object sender, string name, object data)
		{
			Sender = sender;
			Name = name;
			Data = data;
		}
	}
}
