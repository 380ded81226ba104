/*
 * Lists users, shows a create form, saves new users through UserService and checks whether a name
 * is taken. The Remote attribute on User.Name calls IsUnique_Available from the browser. The POST
 * Create calls the same method again before saving and treats any JSON data other than true as the
 * error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MvcRemoteValidation.Models;

namespace MvcRemoteValidation.Controllers
{
	public class HomeController : Controller
	{
		public ActionResult Index()
		{
			var users = UserService.GetUsers().ToList();
			return View(users);
		}



        public ActionResult Create()
        {
            return View();
        } 

        [HttpPost]
        public ActionResult Create(User user)
        {
            // [Remote] runs only in the browser, so the name is checked here again.
            var available = IsUnique_Available(user.Name).Data;
            // Data is the boolean true when the name is free and the message string otherwise, so
            // the cast below only runs on the failure path.
            if (!true.Equals(available))
                ModelState.AddModelError("Name", (string)available);

            if (!ModelState.IsValid)
                return View(user);

            try
            {
                UserService.Create(user);

                return RedirectToAction("Index");
            }
            catch
            {
                return View();
            }
        }


        public JsonResult IsUnique_Available(string name)
        {
            List<User> users;

            users = UserService.GetUsers();

            // The comparison is exact and case-sensitive, so "tom" passes although "Tom" exists.
            users = users.Where(u => u.Name == name).ToList();

            if (users.Count == 0)
                return Json(true, JsonRequestBehavior.AllowGet);

            var errorMessage = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} 已经存在。", name);
            return Json(errorMessage, JsonRequestBehavior.AllowGet);
        }

	}
}
