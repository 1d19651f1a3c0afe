/*
 * Holds a sprite number, an object name and a GameObject; reading go calls BgndSprites.GoReInit
 * whenever the stored object is null, then returns it.
 */
using UnityEngine;

public class BgndSprite{
	public GameObject go_=null;
	public BgndSprite(int NomSprite_, string goName_, GameObject go_in) { NomSprite=NomSprite_; goName= goName_; go_=go_in;}
	public BgndSprite(string goName_) { goName= goName_;}
	public int NomSprite { get; set; }
	public string goName{ get; set; }
	public GameObject go 
	{
		get
		{
			if (go_==null) {BgndSprites.GoReInit();}
	    	return go_;
		}
		set { 
			go_=value;
		}
	}
};
