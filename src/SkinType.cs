/*
 * The kind of a ball skin, set on each SkinInfo in the inspector.
 */
public enum SkinType
{
	Normal
}
