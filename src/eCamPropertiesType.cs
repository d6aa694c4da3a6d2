/// <summary>
/// Screen shapes that a mode's camera entries are given for: Default about 16:9, Wide up to
/// 16:10 (tablets), Tall from 19:10 on.
/// </summary>
public enum eCamPropertiesType
{
	Default,
	Wide,
	Tall
}
