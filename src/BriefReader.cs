/*
 * Reveals a title and a content string one character more every second physics step. The title is
 * written straight to its text block, while the content is rewrapped by measured width on every
 * step. setValuesForLevel picks both strings by index and resets the counters. The static self set
 * in Awake lets other code reach the instance.
 */
using UnityEngine;

public class BriefReader : MonoBehaviour
{
	
	public string titleString = "example title";
	public string contentString = "example content";
	
	[HideInInspector]
	string titleWorking = string.Empty;
	[HideInInspector]
	string contentWorking = string.Empty;
	
	public string[] t_src;
	public string[] d_src;
	
	public MooSubText titleFont;
	public MooSubText contentFont;
	
	int ignoreEscapeCount = -1;
	
	int titleCount, contentCount;
	
	int frameCount;
	
	public static BriefReader self;
	
	public static void reset()
	{
		self.frameCount = 0;
		self.contentCount = 0;
		self.titleCount = 0;
	}
	
	/// <summary>
	/// Index i must be valid for both t_src and d_src; reset runs first so typing restarts from the
	/// first character.
	/// </summary>
	public static void setValuesForLevel(int i)
	{
		reset();
		self.titleString = "Mission: " + self.t_src[i];
		self.contentString = "" + self.d_src[i];
	}
	
	void FixedUpdate()
	{
		if(!Moo_Brief.shownOneBrief)
		{
			this.gameObject.SetActive(false); 
			return;
		}
		
		// Only even counts advance, so each string grows by one character every two FixedUpdate
		// calls.
		if(frameCount%2==0)
		{
			if(titleCount<titleString.Length)
			{
				titleCount++;
				titleWorking = "";
				for(int i=0; i<titleCount; i++)
				{
					
					titleWorking+=titleString[i];
					
				}
				titleFont.text = titleWorking;
			}
			if(contentCount<contentString.Length)
			{
				contentCount++;
				contentWorking = "";
				for(int i=0; i<contentCount; i++)
				{
					
					contentWorking+=contentString[i];
					
				}
				FormatString(contentWorking, contentFont, null);
				// The typing clip sounds only while the content is still growing.
				SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, 1f);
			}
			
			if(ignoreEscapeCount>-1) ignoreEscapeCount--;
		}
		frameCount++;
	}
	
	void Awake()
	{
		self = this;
	}
	
	void Start()
	{
		self = this;
	}
	
	void Update()
	{
		Persistent.checkEscapeKeyForExitScreen();
	}
	
	void FormatString(string text, MooSubText block, MooSubText block2)
	{
		string[] words = text.Split(' ');
		string newtext="";
		
		
		float limit = 35f;
		
		int lineBreaks = 0;
		
		for(int i=0; i<words.Length; i++)
		{
			string s = words[i].Trim();
			
			if(i==0)
			{
				newtext = words[0];
				block.text = newtext;
			}
			if(i>0)
			{
				newtext+=" "+s;
				block.text = newtext;
			}
			// Width is measured after each word is placed; past 35 units, that word is moved onto
			// a new line.
			if(block.renderer.bounds.size.x>limit)
			{
				newtext = newtext.Substring(0, newtext.Length - s.Length);
				newtext = newtext + "\n" + s;
				lineBreaks++;
				block.text = newtext;
			}
		}
		
		if(block2!=null)
		{
			block2.text = block.text;
		}
		
	}
}
