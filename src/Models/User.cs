/*
 * The user model, whose name is required and checked for uniqueness by Home/IsUnique_Available.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace MvcRemoteValidation.Models
{
    public class User
    {
        [Required(ErrorMessage = "姓名不能为空")]
        [Remote("IsUnique_Available", "Home")]
        public string Name { get; set; }

    }
}
