namespace GARRETRA.FM.Common
{
	/// <summary>
	/// Names the add-in's string resources (Translate.resx); the code reads them through
	/// new ResourceManager(typeof(Translate)).
	/// </summary>
	internal class Translate
	{
		private Translate()
		{
		}
	}
}
