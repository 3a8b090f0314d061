/*
 * Defines the Entity Framework context and the entity classes it stores as five tables.
 * OnModelCreating adds two required one-to-many links: hotels to a city through C_Id, and contacts
 * to a login through L_Id. No relationship is configured for Booking's ids or Contact's B_Id, so
 * they stay plain integer columns.
 */
using System.Collections.Generic;
using System.Data.Entity;

namespace MvcApplication1.Models
{
    public class Database1Entities12 : DbContext
    {
        public DbSet<Login> Logins { get; set; }
        public DbSet<City> Cities { get; set; }
        public DbSet<Hotel> Hotels { get; set; }
        public DbSet<Booking> Bookings { get; set; }
        public DbSet<Contact> Contacts { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // WithRequired with no argument leaves Hotel without a navigation back to City; C_Id
            // alone carries the link.
            modelBuilder.Entity<City>().HasMany(c => c.Hotels).WithRequired().HasForeignKey(h => h.C_Id);
            modelBuilder.Entity<Login>().HasMany(l => l.Contacts).WithRequired().HasForeignKey(c => c.L_Id);
        }
    }

    public class Login
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public virtual ICollection<Contact> Contacts { get; set; }
    }

    public class City
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public virtual ICollection<Hotel> Hotels { get; set; }
    }

    public class Hotel
    {
        public int Id { get; set; }
        /// <summary>
        /// Holds the owning City's Id, per the mapping in OnModelCreating.
        /// </summary>
        public int C_Id { get; set; }
        public string Name { get; set; }
        public string View { get; set; }
        public string Address { get; set; }
        public string Distance { get; set; }
        public string Price { get; set; }
    }

    public class Booking
    {
        public int Id { get; set; }
        public int C_Id { get; set; }
        public int H_Id { get; set; }
        public string Member_Capacity { get; set; }
        public string Booking_Type { get; set; }
        /// <summary>
        /// Dates are kept as strings, so comparisons or sorting on them are textual.
        /// </summary>
        public string Booking_Date { get; set; }
        public string CheckIn_Date { get; set; }
        public string CheckOut_Date { get; set; }
    }

    public class Contact
    {
        public int Id { get; set; }
        /// <summary>
        /// Holds the owning Login's Id; every contact needs one.
        /// </summary>
        public int L_Id { get; set; }
        public int B_Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Telephone { get; set; }
        public string Message { get; set; }
    }
}
