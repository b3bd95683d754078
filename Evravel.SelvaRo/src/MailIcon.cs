namespace Evravel.SelvaRo
{
	/// <summary>
	/// ExeMailItem toggles open and close, and throws on any value not listed here.
	/// </summary>
	public enum MailIcon	
	{
		none,//无图标
		open,//开
		close,//关
		email,//email
		phone,//电话
		link//链接
	}
}
