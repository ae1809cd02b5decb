namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public enum ArsExtendedRightType
    {
        /// <summary>
        /// The numbers are access mask bits, so each value must stay as it is.
        /// </summary>
        ValidatedWrite = 8, // Both Self and Validated-Write are assigned this right, although they represent different extended rights
        PropertySet = 48,
        ExtendedRight = 256
    }
}
