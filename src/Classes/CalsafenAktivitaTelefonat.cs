/*
 * Declares an empty internal class with no members or behaviour.
 */
namespace OutlookAddInCalsafen.Classes
{
    class CalsafenAktivitaTelefonat
    {
    }
}
