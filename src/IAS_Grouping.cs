/*
 * Pairs a screen ID with a list of slot IDs; the list starts empty rather than null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class IAS_Grouping
{
	public int ScreenID { get; set; }

	private List<string> _SlotIDs = new List<string>();

	public List<string> SlotIDs
	{
		get
		{
			return _SlotIDs;
		}
		set
		{
			_SlotIDs = value;
		}
	}
}
