// Stand-in for the EZ GUI toolkit's UITextField: a text entry field that keeps its text; no keyboard, no drawing.
// Player and test hook: Type(text) does what the on-screen keyboard does: the field is asked for its text
// (GetInputText), gets the typed text (SetInputText, cut to maxLength when set), then the commit delegate runs
// and methodToInvoke is sent to scriptWithMethodToInvoke. A disabled or inactive field ignores it.
using UnityEngine;

public class UITextField : ControlBase
{
    public delegate void CommitDelegate(UITextField field);

    public int maxLength;
    public bool multiline;
    public bool password;
    public TouchScreenKeyboardType type = TouchScreenKeyboardType.Default;
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";
    protected CommitDelegate commitDelegate;

    public void SetCommitDelegate(CommitDelegate del) { commitDelegate = del; }
    public void AddCommitDelegate(CommitDelegate del) { commitDelegate += del; }
    public void RemoveCommitDelegate(CommitDelegate del) { commitDelegate -= del; }

    public virtual string GetInputText(ref KEYBOARD_INFO info)
    {
        info.type = type;
        info.multiline = multiline;
        info.secure = password;
        info.autoCorrect = false;
        info.alert = false;
        info.insert = Text.Length;
        return Text;
    }

    public virtual string SetInputText(string inputText, ref int insertPt)
    {
        inputText = inputText ?? "";
        if (maxLength > 0 && inputText.Length > maxLength) inputText = inputText.Substring(0, maxLength);
        Text = inputText;
        insertPt = Text.Length;
        return Text;
    }

    // Brings the field in line with its text after a change from code (here: cuts it to maxLength).
    public virtual void Update()
    {
        if (maxLength > 0 && Text.Length > maxLength) Text = Text.Substring(0, maxLength);
    }

    public virtual void Commit()
    {
        if (commitDelegate != null) commitDelegate(this);
        CallValueChanged();
        EZMessage.Send(scriptWithMethodToInvoke, methodToInvoke, 0f);
    }

    public virtual bool Type(string input)
    {
        if (!IsTappable) return false;
        KEYBOARD_INFO info = new KEYBOARD_INFO();
        GetInputText(ref info);
        int insert = (input ?? "").Length;
        SetInputText(input, ref insert);
        Commit();
        return true;
    }
}

