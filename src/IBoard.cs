/// <summary>
/// Contract for an object whose text can be set and read back.
/// </summary>
interface IBoard
{
    void SetText (string str);
    string GetText ();
}
