/*
 * Runs a hotel-booking site over an Entity Framework context: visitors register and sign in,
 * browse cities and hotels, and reserve rooms, while an administrator adds, edits and removes
 * hotels and bookings. Sign-in state lives in two session keys: "User" holds the signed-in email,
 * and "Admin" is set only by the fixed administrator credentials in Return. OnActionExecuting
 * gates a fixed set of actions on "Admin". Each booking is paired with a Contact row that points
 * to it through B_Id, so the delete actions remove that contact before the booking.
 */
using MvcApplication1.Models;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace MvcApplication1.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// One context per controller instance; every action in the request queries and saves
        /// through it.
        /// </summary>
        Database1Entities12 db = new Database1Entities12();

        protected override void OnActionExecuting(ActionExecutingContext context) {
            // Split() with no arguments splits on whitespace, so each word is compared exactly and
            // case-sensitively with the action name. Setting context.Result stops the action from
            // running. Reserve, search and Details are not in the list and check "User"
            // themselves.
            if (Session["Admin"] == null && "admin AddHotel account2 account3 Reserve2 Delete4 Edit Delete Delete2 Remove Update Hotels".Split().Contains(context.ActionDescriptor.ActionName)) context.Result = RedirectToAction("login");
        }

        public ActionResult account() {
            return View();
        }

        [HttpPost]
        public ActionResult AddUser() {
            string fname = Request["fname"];
            string lname = Request["lname"];
            string email = Request["email"];
            string pass = Request["password"];
            // Loads every login and compares emails in memory; an exact match sends the visitor to
            // page instead of adding a second account with the same email.
            List<Login> logins = db.Logins.ToList();

            foreach (Login login in logins)
            {
                if (email == login.Email)
                {
                    return RedirectToAction("page");
                }
            }
            Login l = new Login();
            l.FirstName = fname;
            l.LastName = lname;
            l.Email = email;
            l.Password = pass;
            db.Logins.Add(l);
            db.SaveChanges();
            return RedirectToAction("index");
        }

        [ValidateInput(false)]
        public ActionResult Return() {
            string email = Request["email"];
            string pass = Request["password"];
            // The fixed credentials set both session keys and skip the database lookup, while a
            // matching Login row sets only "User".
            if (email == "admin@mail.example" && pass == "<ADMIN_PASSWORD>")
            {
                Session["User"] = email;
                Session["Admin"] = true;
                return RedirectToAction("admin");
            }
            List<Login> list = db.Logins.ToList();
            foreach (Login login in list)
            {
                if (email == login.Email && pass == login.Password)
                {
                    Session["User"] = email;
                    return RedirectToAction("index");
                }
            }
            // Reached when nothing matches, including a first visit with empty fields, and
            // re-renders the sign-in view.
            return View();
        }

        [HttpPost]
        public ActionResult AddHotel(int id) {
            // First throws when no city has this id, so a saved hotel's C_Id always names an
            // existing city.
            City city = db.Cities.First(y => y.Id == id);
            string name = Request["hname"];
            string link = Request["link"];
            string address = Request["address"];
            string distance = Request["distance"];
            string price = Request["price"];

            Hotel add = new Hotel();
            add.C_Id = city.Id;
            add.Name = name;
            add.View = link;
            add.Address = address;
            add.Distance = distance;
            add.Price = price;

            db.Hotels.Add(add);
            db.SaveChanges();
            return RedirectToAction("admin");
        }

        public ActionResult account2()
        {
            string city = Request["city"];
            var city1 = db.Cities.FirstOrDefault(y => y.Name == city);
            if (city1 == null) return HttpNotFound();
            return View(city1);
        }

        public ActionResult account3()
        {
            string city = Request["city"];
            var city1 = db.Cities.FirstOrDefault(y => y.Name == city);
            if (city1 == null) return HttpNotFound();
            // Find re-reads the city by key to reach its Hotels collection; every booking and
            // contact, unfiltered, also goes to the view through ViewBag.
            dynamic c = db.Cities.Find(city1.Id).Hotels.ToList();
            ViewBag.Hotel = c;

            dynamic booking = db.Bookings.ToList();
            ViewBag.Booking = booking;


            dynamic contact = db.Contacts.ToList();
            ViewBag.Contact = contact;
            return View(city1);
        }

        public ActionResult login() {
            return View();
        }

        public ActionResult login2() {

            // Clearing both keys signs out users and the administrator alike.
            Session["User"] = null;
            Session["Admin"] = null;
            return RedirectToAction("index");
        }

        public ActionResult about() {
            return View();
        }

        public ActionResult booking(int id) {
            Hotel hotel = db.Hotels.First(y => y.Id == id);
            return View(hotel);
        }

        [HttpPost]
        public ActionResult Reserve(int id)
        {
            if (Session["User"] == null) return RedirectToAction("login");
            Hotel hotel = db.Hotels.First(y => y.Id == id);
            string c = Request["capacity"];
            string type = Request["type"];
            string date = Request["datepicker"];
            string date1 = Request["datepicker1"];
            string date2 = Request["datepicker2"];
            Booking b = new Booking();
            b.C_Id = hotel.C_Id;
            b.H_Id = hotel.Id;
            b.Member_Capacity = c;
            b.Booking_Type = type;
            b.Booking_Date = date;
            b.CheckIn_Date = date1;
            b.CheckOut_Date = date2;

            // Saving here assigns b.Id, which the contact below refers to.
            db.Bookings.Add(b);
            db.SaveChanges();
            // Counts the bookings, then walks them again counting down, so bcode ends as the Id of
            // the last booking in list order; with three bookings i reaches 3, then 2, 1, 0 at the
            // third.
            int i = 0;
            int bcode = 0;
            List <Booking> booking = db.Bookings.ToList();
            foreach (Booking b1 in booking) {
                i++;
                }
            foreach (Booking b1 in booking)
            {
                i--;
                if (i==0) {
                    bcode = b1.Id;
                }
            }
            string name = Request["name"];
            string email = Request["email"];
            string tele = Request["telephone"];
            string text = Request["text"];
            Contact cont = new Contact();

            object u = Session["User"];
            // Looks up the account by the session email; First throws if no Login row has that
            // email, after the booking above is already saved.
            Login user = db.Logins.First(s => (s.Email == u));
            
            cont.L_Id = user.Id;
            cont.B_Id = b.Id;
            cont.Name = name;
            cont.Email = email;
            cont.Telephone = tele;
            cont.Message = text;

            // A second SaveChanges is needed because the contact needs the booking's generated Id.
            db.Contacts.Add(cont);
            db.SaveChanges();
            
            return RedirectToAction("index");
        }

        public ActionResult Reserve2() {
            dynamic city = db.Cities.ToList();
            ViewBag.City = city;

            dynamic hotel = db.Hotels.ToList();
            ViewBag.Hotel = hotel;

            dynamic booking = db.Bookings.ToList();
            ViewBag.Booking = booking;

            dynamic contact = db.Contacts.ToList();
            ViewBag.Contact = contact;
            return View();
        }

        public ActionResult contact() {
            return View();
        }

        public ActionResult index() {
            return View(db.Cities.ToList());
        }

        public ActionResult RoyalGarden() {
            return View();
        }

        public ActionResult search() {
            if (Session["User"] == null)
            {
                return RedirectToAction("login");
            }
            // An unknown city name returns 404 rather than an empty list.
            string name = Request["city"];
            var city = db.Cities.FirstOrDefault(y => y.Name == name);
            if (city == null) return HttpNotFound();

            var hotels = db.Cities.Find(city.Id).Hotels.ToList();
            return View(hotels);
        }

        public ActionResult single(int id) {
            var h = db.Hotels.First(y => y.Id == id);
            return View(h);
        }

        public ActionResult typography() {
            return View();
        }
        public ActionResult page() {
            return View();
        }

        public ActionResult Details() {
            if (Session["User"] == null) return RedirectToAction("login");
            var v = Session["User"];
            Login l = db.Logins.First(y => y.Email == v);
            // Only this user's contacts are shown, while bookings, cities and hotels go in whole
            // so the view can resolve each contact's booking and hotel.
            dynamic contact = db.Logins.Find(l.Id).Contacts.ToList();
            ViewBag.Contact = contact;

            dynamic booking = db.Bookings.ToList();
            ViewBag.Booking = booking;

            dynamic city = db.Cities.ToList();
            ViewBag.City = city;

            dynamic hotel = db.Hotels.ToList();
            ViewBag.Hotel = hotel;

            return View(l);
        }

        public ActionResult Delete4(int id) {
            // The id is a booking id. The first contact with that B_Id is deleted and saved before
            // its booking, so the booking is no longer referenced when removed. If no contact
            // matches, First throws and nothing is deleted.
            Contact c = db.Contacts.First(y => y.B_Id == id);
            db.Contacts.Remove(c);
            db.SaveChanges();

            Booking b = db.Bookings.First(y => y.Id == id);
            db.Bookings.Remove(b);
            db.SaveChanges();
            return RedirectToAction("admin");
        }

        public ActionResult admin()
        {
            return View(db.Cities.ToList());
        }
        public ActionResult Edit(int id) {
            Hotel h = db.Hotels.First(y => y.Id == id);
            return View(h);
        }

        public ActionResult Delete(int id) {
            Hotel h = db.Hotels.First(y => y.Id == id);
            return View(h);
        }
        //I use this controller to remove data from my DataBase.
        public ActionResult Delete2(int id) {
            // Same steps as Delete4, but the action returns to the Reserve2 listing.
            Contact c = db.Contacts.First(y => y.B_Id == id);
            db.Contacts.Remove(c);
            db.SaveChanges();

            Booking b = db.Bookings.First(y => y.Id == id);
            db.Bookings.Remove(b);
            db.SaveChanges();
            return RedirectToAction("Reserve2");
        }
        public ActionResult Delete3(int id)
        {
            // A missing session value casts to null and makes the next First throw.
            string u = (string)Session["User"];
            // The id is a contact id, searched only among the signed-in user's contacts, so
            // another account's contact is not found and First throws; its B_Id is then used to
            // find the booking.
            Contact c = db.Logins.First(y => y.Email == u).Contacts.First(y => y.Id == id);
            int x = c.B_Id;
            db.Contacts.Remove(c);
            db.SaveChanges();

            Booking b = db.Bookings.First(y => y.Id == x);
            db.Bookings.Remove(b);
            db.SaveChanges();
            return RedirectToAction("Details");
        }
        public ActionResult Remove(int id) {
            // Throws when no hotel has this id.
            Hotel h = db.Hotels.First(y => y.Id == id);
            db.Hotels.Remove(h);
            db.SaveChanges();
            return RedirectToAction("Hotels");
        }

        [HttpPost]
        public ActionResult Update(int id) {
            // All five fields are overwritten, so a field missing from the form becomes null. The
            // image field is read as "view" here, whereas AddHotel reads it as "link".
            Hotel h = db.Hotels.First(y => y.Id == id);
            string name = Request["hname"];
            string view = Request["view"];
            string address = Request["address"];
            string distance = Request["distance"];
            string price = Request["price"];

            h.Name = name;
            h.View = view;
            h.Address = address;
            h.Distance = distance;
            h.Price = price;
            // No Add call is needed because h is already tracked by the context.
            db.SaveChanges();
            return RedirectToAction("Hotels");
        }

        public ActionResult Hotels() {

            // Cities go to the view alongside the hotels so each hotel's C_Id can be shown as a
            // city.
            dynamic city = db.Cities.ToList();
            ViewBag.City = city;

            return View(db.Hotels.ToList());
        }

    }
}
