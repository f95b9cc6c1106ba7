// Stand-in for stdole (OLE automation types): the picture interface the ribbon image callbacks return.
using System.Runtime.InteropServices;

namespace stdole
{
    /// <summary>An OLE picture handed to the host for a ribbon image.</summary>
    [ComImport, Guid("7BF80981-BF32-101A-8BBB-00AA00300CAB"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public partial interface IPictureDisp
    {
    }
}
