/*
 * List cell kinds, with items set to zero and separators set to one.
 */
namespace ZalroTro.Mobile.Android
{
	enum CellType
	{
		TYPE_ITEM = 0,
		TYPE_SEPARATOR = 1
	}
}
