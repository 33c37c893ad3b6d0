/*
 * Lists five capitalization rules for free text, from None (0) to FirstLetterOfEachWord (4).
 */
namespace CalveTor.Carbon
{
    public enum FreeStringCapitalizationType
    {
        None = 0,

        AllUppercase = 1,

        AllLowercase = 2,

        FirstLetterOnly = 3,

        FirstLetterOfEachWord = 4
    }
}
