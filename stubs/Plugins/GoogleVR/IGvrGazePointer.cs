// Stand-in for the Google VR SDK's IGvrGazePointer: no member is called through the interface by the scripts.
public interface IGvrGazePointer
{
}
