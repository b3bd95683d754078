namespace Evravel.SelvaRo
{	
	/// <summary>
	/// Member order sets the underlying values, starting at zero with Spell.
	/// </summary>
	public enum InputMode	
	{
		Spell,//拼音输入法 
		T9,//T9输入法 
		Numbers,//标准数字输入法 
		Text//标准文本输入法 
	}
}
