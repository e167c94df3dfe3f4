/*
 * Computes one country parameter as supply from active laws and events against demand from country
 * data, population and ideologies. Value is the part of demand that is met, and Difference is the
 * surplus or shortfall.
 */
using UnityEngine;
using System;
using System.Linq;

namespace Politics
{
	[Serializable]
	public class _Parameter
	{
		[NonSerialized]
		internal _Country Country;

		public int Number;
		public int ID;

		public _Parameter( _ParameterData d, _Country c )
		{
			ID = d.ID;
			Country = c;
		}

		internal int Value
		{
			get
			{
				// For example, a supply of 5 and a demand of 3 give a Value of 3 and a Difference
				// of 2.
				return Mathf.Min( Supply, Demand );
			}
		}

		internal int Difference
		{
			get
			{
				return Supply - Demand;
			}
		}

		internal int Supply
		{
			get
			{
				var supply = 0;

				foreach( var law in Country.LawsActive )
				{
					if( law.Data.Parameters.Length > 0 )
					{
						// Any law or event with a non-empty parameter list adds its Number for
						// this ID.
						supply += law.Data.Parameters.First( x => x.ID == ID ).Number;
					}
				}

				foreach( var _event in Country.EventsActive )
				{
					if( _event.parameters.Length > 0 )
					{
						supply += _event.parameters.First( x => x.ID == ID ).Number;
					}
				}

				return supply;
			}
		}
		
		internal int Demand
		{
			get
			{
				var demand = Country.Data.Demands.Count( x => x.ID == ID );

				switch( ID )
				{
					case 8:
						demand += _Math.Switch( Country.Population, 50f, 120f, 250f, 400f, 600f );
						break;

					case 9:
						demand += _Math.Switch( Country.Population, 70f, 150f, 300f, 450f, 700f );
						break;
				}

				foreach( var ideology in Country.Ideologies )
				{
					if( ideology.Demands.Any( x => x == ID ) )
					{
						// Each occurrence counts, so an ideology that lists the ID twice adds 2.
						foreach( var i in ideology.Demands.Where( x => x == ID ) )
						{
							demand++;
						}
					}
				}

				return demand;
			}
		}

		internal _ParameterData Data{

			// IDs start at 1, so ID 8 reads index 7.
			get{ return Lib.Parameters[ID-1]; }
		}
	}
}
