/// <summary>
/// データを入れ終えた後の処理
/// </summary>
public interface IDataAfterSetup
{
    void AfterSetup();
}
