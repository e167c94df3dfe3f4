/*
 * Data record that pairs a country with a party.
 */
namespace Politics
{
    public class _ScenarioData : _DataOld
    {
        public _CountryData Country;
        public _PartyData Party;	
    }
}
