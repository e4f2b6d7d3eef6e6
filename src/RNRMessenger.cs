/*
 * Lets serialized message groups be fired by events declared on other components of the same
 * GameObject. Each RNRMessageGroup names an event, and at Start the messenger uses reflection to
 * bind the group's FireMessages to each public event of that name. Firing a group sends each
 * message's Method name with SendMessage to its Receiver GameObject. FireEventsPS4 fires groups by
 * name without any event, and the Add and Remove helpers grow or shrink the arrays while keeping
 * existing entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using Object = UnityEngine.Object;

[Serializable]
public class RNRMessageGroup
{
	public int EventIndex;
	public string Name = string.Empty;
	public bool Show = true;
	public string Event = string.Empty;
	public RNRMessageInfo[] Messages = new RNRMessageInfo[0];

	public RNRMessageGroup(string aName)
	{
		Name = aName;
	}

	public void FireMessages()
	{
		for (int i = 0; i < Messages.Length; i++)
		{
			RNRMessageInfo message = Messages[i];
			if (message != null && message.Receiver != null)
			{
				// Entries without a Receiver are skipped; with the default DontRequireReceiver
				// option, a receiver that lacks the method is not treated as an error.
				message.Receiver.SendMessage(message.Method, message.Options);
			}
		}
	}

	public void AddReceiver()
	{
		ResizeReceivers(Messages.Length + 1);
	}

	public void RemoveReceiver()
	{
		ResizeReceivers(Messages.Length - 1);
	}

	private void ResizeReceivers(int aNewValue)
	{
		// Clamping at zero makes removing from an empty array do nothing; growing from 2 to 3
		// keeps both entries and adds one named "Message 3".
		int newValue = Math.Max(0, aNewValue);

		RNRMessageInfo[] oldReceivers = Messages;
		Messages = new RNRMessageInfo[newValue];

		for (int i = 0; i < Messages.Length; i++)
		{
			if (i < oldReceivers.Length)
			{
				Messages[i] = oldReceivers[i];
			}
			else
			{
				Messages[i] = new RNRMessageInfo("Message " + (i + 1));
			}
		}
	}
}

[Serializable]
public class RNRMessageInfo
{
	public GameObject Receiver;
	public string Name = string.Empty;
	public bool Show = true;
	public string Method = string.Empty;
	public SendMessageOptions Options = SendMessageOptions.DontRequireReceiver;

	public RNRMessageInfo(string aName)
	{
		Name = aName;
	}
}

public class RNRMessenger : MonoBehaviour
{
	public RNRMessageGroup[] Groups = new RNRMessageGroup[0];
	
	private void Start()
	{
		SetupEvents();
	}

	private void SetupEvents()
	{
		MonoBehaviour[] components = GetComponents<MonoBehaviour>();
		foreach (MonoBehaviour component in components)
		{
			// GetEvents returns only public events, and each is matched by name against every
			// group's Event, so the same name declared on two components wires the group to both.
			EventInfo[] events = component.GetType().GetEvents();
			foreach (EventInfo evt in events)
			{
				for (int i = 0; i < Groups.Length; i++)
				{
					RNRMessageGroup group = Groups[i];
					if (group.Event == evt.Name)
					{
						WireEvent(component, group, evt);
					}
				}
			}
		}
	}

	private void WireEvent(MonoBehaviour aComponent, RNRMessageGroup aGroup, EventInfo aEvent)
	{
		MethodInfo method = aGroup.GetType().GetMethod("FireMessages");
		// The group instance is the delegate target, so the event's handler type must match
		// FireMessages, with no parameters and no return value, or CreateDelegate throws.
		Delegate handler = Delegate.CreateDelegate(aEvent.EventHandlerType, aGroup, method);
		aEvent.AddEventHandler(aComponent, handler);
	}

	public void FireEventsPS4(string aEventName)
	{
		if (Groups.Length == 0)
		{
			return;
		}

		for (int i = 0; i < Groups.Length; i++)
		{
			RNRMessageGroup group = Groups[i];
			// Matches on the name alone and sends the messages itself, so it works even for names
			// that no component declares as an event.
			if (group.Event == aEventName)
			{
				for (int j = 0; j < group.Messages.Length; j++)
				{
					RNRMessageInfo message = group.Messages[j];
					if (message != null && message.Receiver != null)
					{
						message.Receiver.SendMessage(message.Method, message.Options);
					}
				}
			}
		}
	}

	public EventInfo[] GetNotifyHandlerEvents()
	{
		List<EventInfo> events = new List<EventInfo>();
		MonoBehaviour[] components = GetComponents<MonoBehaviour>();
		for (int i = 0; i < components.Length; i++)
		{
			EventInfo[] evts = components[i].GetType().GetEvents();
			foreach (EventInfo evt in evts)
			{
				// Only NotifyHandler events are collected, the parameterless shape that
				// FireMessages can be bound to.
				if (evt.EventHandlerType == typeof(EventsDelegatesAndEnums.NotifyHandler))
				{
					events.Add(evt);
				}
			}
		}
		return events.ToArray();
	}

	public string[] GetNotifyHanderEventNames()
	{
		EventInfo[] events = GetNotifyHandlerEvents();

		string[] eventNames = new string[events.Length];

		for (int i = 0; i < events.Length; i++)
		{
			eventNames[i] = events[i].Name;
		}

		return eventNames;
	}

	public void AddEventGroup()
	{
		ResizeEventGroups(Groups.Length + 1);
	}

	public void RemoveEventGroup()
	{
		ResizeEventGroups(Groups.Length - 1);
	}

	private void ResizeEventGroups(int aNewValue)
	{
		// Same clamping and fill rule as the receiver resize: new slots become groups named "Group
		// n".
		int newValue = Mathf.Max(0, aNewValue);

		RNRMessageGroup[] oldGroups = Groups;
		Groups = new RNRMessageGroup[newValue];

		for (int i = 0; i < Groups.Length; i++)
		{
			if (i < oldGroups.Length)
			{
				Groups[i] = oldGroups[i];
			}
			else
			{
				Groups[i] = new RNRMessageGroup("Group " + (i + 1));
			}
		}
	}
}
