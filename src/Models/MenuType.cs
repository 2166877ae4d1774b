/*
 * Lists the menu entries; members get implicit values from zero in declared order, so About is 0
 * and Routes is 8.
 */
namespace WyoRoad.Models
{
    public enum MenuType
    {
        About
        ,Blog
        ,Twitter
        ,Hanselminutes
        ,Ratchet
        ,DeveloperLife
        ,Home
        ,Towns
        ,Routes
    }
}
