using System.Collections.Generic;

namespace MyPortfolio.ViewModels
{
    /// <summary>
    /// The contents of wwwroot/data/projectsdata.json, one ProjectVM per card on the projects page.
    /// </summary>
    public class ProjectsVM
    {
        public List<ProjectVM> Projects { get; set; }
    }

    public class ProjectVM
    {
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// File name under images/techs, without the .png extension.
        /// </summary>
        public string Image { get; set; }
        public string Link { get; set; }
        public List<string> Techs { get; set; }
    }
}
