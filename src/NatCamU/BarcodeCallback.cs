namespace NatCamU
{
    /// <summary>
    /// A delegate given by the user to receive Barcodes when a NatCam barcode query yields results.
    /// </summary>
    /// <param name="barcode">Barcode. Returns with barcode if resulted, null otherwise.</param>
    [Internals.NCDoc(23)]
    public delegate void BarcodeCallback( Barcode barcode );
}
