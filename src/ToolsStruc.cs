/*
 * Holds an item type list with a response code; each item type nests a parameter block with a
 * duration and two doubles, r1 and r2.
 */
using System.Collections.Generic;
public struct ToolsStruc
{
	public struct Itemtype
	{	
		public int id;
		public int visible; 		
		public string name_zh;
		public string name_en;
		public string introduction;
		public int price;
		public int gold_price;
		public string img_url;
		public string class_name; 
		public ItemtypeParam param;
	}
	public struct ItemtypeParam{
		public int duration; 
        public double r1; 
        public double r2; 
	}
	public int code;
	public List<Itemtype> itemtypes;
}
