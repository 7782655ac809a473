/// <summary>
/// Adds nothing to the CConvertDVDGrid behaviour beyond passing its name to the base constructor;
/// disposal runs an empty cleanup step and then the base Dispose.
/// </summary>
internal class ConvertAVCHDGrid : CConvertDVDGrid
{
    public ConvertAVCHDGrid(string pStrName)
        : base(pStrName)
    {
    }

    private void ReleaseResources()
    {
    }

    protected override void Dispose(bool bDisposing)
    {
        if (bDisposing)
        {
            try
            {
                ReleaseResources();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }
}
