// Stands in for the MarchingBytes plug-in (object pooling). A plain stand-in: the project only names
// its namespace (`using MarchingBytes;` in GUIBattaglia), so it holds one placeholder type.

namespace MarchingBytes {
	public class MarchingBytesPlaceholder {
	}
}
