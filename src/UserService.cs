/*
 * Keeps a user list in session state and seeds it with two users on first access. Create appends
 * to the list that GetUsers returns.
 */
using System.Collections.Generic;
using System.Web;
using MvcRemoteValidation.Models;

namespace MvcRemoteValidation
{
    public static class UserService
    {
        public static List<User> GetUsers()
        {
            var users = (List<User>)HttpContext.Current.Session["Users"];

            if (users != null)
                return users;

            var user = new User()
                {
                    Name = "Tom"
                };

            users = new List<User>();
            users.Add(user);

            user = new User()
            {
                Name = "Marry"
            };
            users.Add(user);

            // Stores the list under the key read above, so the next call in this session finds it
            // instead of reseeding.
            HttpContext.Current.Session["Users"] = users;
            return users;
        }

        public static void Create(User user)
        {
            GetUsers().Add(user);
        }
    }
}
