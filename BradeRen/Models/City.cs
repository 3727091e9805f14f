/*
 * Supplies a fixed set of ten cities, with ids 1 to 10 and their states, in two forms. The static
 * constructor builds one shared list a single time. GetCitiesList builds a new list on every call.
 * Both forms hold the same entries in the same order. Callers that need a copy they can change use
 * the method, and the shared list is the one instance that every reader sees.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class City
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string State { get; set; }
    }

    public static class CityData
    {
        /// <summary>
        /// Only the static constructor sets this property, but the list itself can still be
        /// changed. An Add or Remove made through this property changes what every later reader
        /// sees.
        /// </summary>
        public static IList<City> Cities { get; private set; }

        static CityData()
        {
            Cities = new List<City>();

            Cities.Add(new City { Id = 1, Name = "Pune", State = "Maharashtra" });
            Cities.Add(new City { Id = 2, Name = "Mumbai", State = "Maharashtra" });
            Cities.Add(new City { Id = 3, Name = "Nasik", State = "Maharashtra" });
            Cities.Add(new City { Id = 4, Name = "Kholapur", State = "Maharashtra" });
            Cities.Add(new City { Id = 5, Name = "Belgaum", State = "Karnataka" });
            Cities.Add(new City { Id = 6, Name = "Bangalore", State = "Karnataka" });
            Cities.Add(new City { Id = 7, Name = "New Delhi", State = "Delhi" });
            Cities.Add(new City { Id = 8, Name = "Noida", State = "Uttar Pradesh" });
            Cities.Add(new City { Id = 9, Name = "Gurgaon", State = "Haryana" });
            Cities.Add(new City { Id = 10, Name = "Panaji", State = "Goa" });
        }

        /// <summary>
        /// Builds a new list and new City objects on each call, so changes made to the result never
        /// reach Cities or any other caller.
        /// </summary>
        public static List<City> GetCitiesList()
        {
            List<City> cities = new List<City>
            {
                new City { Id = 1, Name = "Pune", State = "Maharashtra" },
                new City { Id = 2, Name = "Mumbai", State = "Maharashtra" },
                new City { Id = 3, Name = "Nasik", State = "Maharashtra" }
            };
            cities.Add(new City { Id = 4, Name = "Kholapur", State = "Maharashtra" });

            cities.Add(new City { Id = 5, Name = "Belgaum", State = "Karnataka" });
            cities.Add(new City { Id = 6, Name = "Bangalore", State = "Karnataka" });
            cities.Add(new City { Id = 7, Name = "New Delhi", State = "Delhi" });
            cities.Add(new City { Id = 8, Name = "Noida", State = "Uttar Pradesh" });
            cities.Add(new City { Id = 9, Name = "Gurgaon", State = "Haryana" });
            cities.Add(new City { Id = 10, Name = "Panaji", State = "Goa" });
            return cities;
        }
    }
}
