/*
 * Defines sampling modes with fixed values; all is 127, set well apart from 1 to 3.
 */
namespace SimpleFrame.Physics
{
    public enum SampleType
    {
        randomOne = 1,
        first = 2,
        target = 3,
        all = 127,
    }
}
