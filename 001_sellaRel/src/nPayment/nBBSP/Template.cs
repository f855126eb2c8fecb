/*
 * Builds and publishes the default hosted payment page for a school through the template proxy.
 * CreateDefaultTemplate reads the school's style, URL and parameters. It fills the HTML and CSS
 * placeholders with the logo or school name and the primary color, and downloads the logo so it is
 * sent along with the template. It then looks for an existing template by name: a match has its Id
 * reused and is updated, otherwise a new one is created, and in both cases the result is
 * published. Each proxy call opens and disposes its own cBBSPTemplate client, and the instance Id
 * carries the chosen template from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Eltelix.AppFx.BBPay.TemplateProxy;
using sellaRel.nSchoolInfo;
using sellaRel.nP3Engine;


namespace sellaRel.nPayment.nBBSP
{
    /// <summary>
    /// Holds one template's content; Id must be set before UpdateTemplate, DeleteTemplate or
    /// PublishTemplate, since those send only the Id and content fields.
    /// </summary>
    public class Template
    {
        public Guid Id { get; set; }
        public string Html { get; set; }
        public string Css { get; set; }
        public string Name { get; set; }
        public string PreviewUrl { get; set; }
        public TemplateImage[] Images { get; set; }

        // default template showing school logo and blue header bar like erp core
        private const string DefaultCss = @" BODY {
                margin: 0;
                padding: 0;
                font-family: ""Helvetica Neue"", Helvetica, Arial, sans-serif !important;
                font-size: 13px !important;
                line-height: 18px !important;
                background-color: #eee;
            }
            #bbpay_Payment {
                font-family: ""Helvetica Neue"", Helvetica, Arial, sans-serif !important;
                font-size: 13px !important;
                line-height: 18px !important;
            }
            .container {
                /* width: 1170px; */
                margin-left: auto;
                margin-right: auto;
                *zoom: 1;
            }
            .container:before,
            .container:after {
                display: table;
            }
            .container:after {
                clear: both;
            }
            .bbContainer {
                background-color: #fff;  
                padding: 30px;
                border-top: 4px solid #e7eaec;
                min-height: 300px;
                margin: 20px;
            }
            .navbar-inner {
                background-color: {priColor};
                height: 45px;
                color: #fff;
                -webkit-box-shadow: 0 1px 3px rgba(0, 0, 0, 0.25), inset 0 -1px 0 rgba(0, 0, 0, 0.1);
                -moz-box-shadow: 0 1px 3px rgba(0, 0, 0, 0.25), inset 0 -1px 0 rgba(0, 0, 0, 0.1);
                box-shadow: 0 1px 3px rgba(0, 0, 0, 0.25), inset 0 -1px 0 rgba(0, 0, 0, 0.1);
            }
            .logo {
                float: left;   
                line-height: 45px;
                min-height: 45px;
            }
            .logo img {
                max-height: 35px;
                margin-top: 5px;
            }
            .tagline {
                margin: 12px 10px 0px 10px;
                font-size: 12px;
                line-height: 18px;
                float:left;
                font-weight: bold;
            }
            .tagline .sep {
                font-size: 18px;
                font-weight: 200;
            }
            .main {
                margin-top: 30px;   
            }";


        /// <summary>
        /// Page skeleton with {logo} and {content} placeholders; only {logo} is replaced in this
        /// code, so {content} reaches the service as literal text.
        /// </summary>
        private const string DefaultHtml = @"<div class=""navbar""><div class=""navbar-inner"">
                    <div class=""container"">
                        <div class=""logo"">{logo}</div>
                        <div class=""tagline""><span class=""sep"">&nbsp;|&nbsp;</span>Secure Payment Form</div>
                    </div>
                </div>
            </div>
    
            <div class=""main"">
                <div class=""container"">
                    <div class=""bbContainer"">
                        <h2 style=""padding-left:12px;"">Enter Payment Information</h2>
                        {content}
                    </div>
                </div>
            </div>";

        /// <summary>
        /// Order matters: Html, Css and Images are filled first, the Id is then taken from an
        /// existing template or made new, and publishing comes last so it publishes the template
        /// just saved.
        /// </summary>
        public void CreateDefaultTemplate(int schoolId, int userId)
        {
            Style info = Style.StyleGet(schoolId);
            SchoolUrl url = SchoolUrl.SchoolUrlGet(schoolId, userId);
            SchoolParams param = SchoolParams.SchoolParamsGet(schoolId, userId);
            string name = "Default Template";
            string defaultColor = "#ccc";
            // Scans every style option; if "pri-100" appears more than once the last value wins,
            // and if it is absent the header bar uses #ccc.
            if (info != null && info.Options != null)
            {
                foreach (Style.Option opt in info.Options)
                {
                    if (opt.Key == "pri-100")
                    {
                        defaultColor = opt.Value;
                    }
                }
            }
            

            string logoUrl = string.Empty;
            string logoFile = string.Empty;
            string logo = string.Empty;
            // A logo is used only when both the school URL and a logo file name exist; otherwise
            // the header shows the school name as plain text.
            if (url != null && info != null && !string.IsNullOrEmpty(info.LogoFilename))
            {
                logoFile = info.LogoFilename;
                logoUrl = string.Format("{0}/ftpimages/{1}/logo/{2}", url.live_url, schoolId, logoFile);                
                // The img src is the bare file name, which matches the Url given to the uploaded
                // TemplateImage below, while logoUrl is used only to download the file.
                logo = string.Format("<img src=\"{0}\">", logoFile);
            }
            else
            {
                logo = param.SchoolName;
            }

            // The image list is set only when there is a logo URL; otherwise Images keeps its
            // previous value, null on a new instance.
            if (!string.IsNullOrEmpty(logoUrl))
            {
                this.Images = new TemplateImage[1];
                this.Images[0] = new TemplateImage
                {
                    Url = logoFile,
                    Data = this.LoadImage(logoUrl)
                };
            }
            
            // Plain Replace is used rather than string.Format, because the CSS and HTML contain
            // literal braces that Format would try to read as placeholders.
            this.Html = Template.DefaultHtml.Replace("{logo}", logo);
            this.Css = Template.DefaultCss.Replace("{priColor}", defaultColor);
            this.Name = name;

            // The name match ignores case, so an existing "default template" is also found and
            // overwritten instead of a second one being created.
            Template template = Template.GetTemplateByName(schoolId, userId, name);
            if (template != null)
            {
                this.Id = template.Id;
                UpdateTemplate(schoolId, userId);
            }
            else
            {
                CreateTemplate(schoolId, userId);
            }
            PublishTemplate(schoolId, userId);
        }

        /// <summary>
        /// Any download failure yields an empty byte array, so the template is still saved, just
        /// with empty image data.
        /// </summary>
        private byte[] LoadImage(string url)
        {
            byte[] data;
            try
            {
                using (WebClient client = new WebClient())
                {
                    data = client.DownloadData(url);
                }
            }
            catch (Exception)
            {
                data = new byte[0];
            }
            return data;
        }

        public void CreateTemplate(int schoolId, int userId)
        {
            CreateTemplateRequest request = new CreateTemplateRequest();

            using (cBBSPTemplate templateClient = new cBBSPTemplate(schoolId, userId))
            {
                // A new Guid is stored on the instance before sending, so a later PublishTemplate
                // call targets the template just created.
                this.Id = Guid.NewGuid();
                request.Id = this.Id;
                request.Name = this.Name;
                request.Html = this.Html;
                request.Css = this.Css;
                request.Images = this.Images;
                request.Version = 2;

                templateClient.CreateTemplate(request);
            }
        }

        /// <summary>
        /// Sends the current Id with new HTML, CSS and images; the name is not sent, so the stored
        /// name stays as it was.
        /// </summary>
        public void UpdateTemplate(int schoolId, int userId)
        {
            UpdateTemplateRequest request = new UpdateTemplateRequest();

            using (cBBSPTemplate templateClient = new cBBSPTemplate(schoolId, userId))
            {
                request.Id = this.Id;
                request.Html = this.Html;
                request.Css = this.Css;
                request.Images = this.Images;
                request.Version = 2;

                templateClient.UpdateTemplate(request);
            }
        }

        public void DeleteTemplate(int schoolId, int userId)
        {
            DeleteTemplateRequest request = new DeleteTemplateRequest();
            using (cBBSPTemplate templateClient = new cBBSPTemplate(schoolId, userId))
            {
                request.Id = this.Id;
                templateClient.DeleteTemplate(request);
            }
        }

        public void PublishTemplate(int schoolId, int userId)
        {
            PublishTemplateRequest request = new PublishTemplateRequest();
            using (cBBSPTemplate templateClient = new cBBSPTemplate(schoolId, userId))
            {
                request.Id = this.Id;
                templateClient.PublishTemplate(request);
            }
        }

        /// <summary>
        /// Delete all approved templates
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        public static void DeleteAllTemplates(int schoolId, int userId)
        {
            // Templates with an empty Id are skipped so no delete is sent without a target.
            List<Template> templates = Template.GetTemplateInformationList(schoolId, userId);
            if (templates != null)
            {
                foreach (Template template in templates)
                {
                    if (template.Id != Guid.Empty)
                    {
                        template.DeleteTemplate(schoolId, userId);
                    }
                }
            }
        }

        /// <summary>
        /// get template by name.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <param name="templateName"></param>
        /// <returns></returns>
        public static Template GetTemplateByName(int schoolId, int userId, string templateName)
        {
            // Returns the first case-insensitive name match, or null; the result holds only Id,
            // Name and PreviewUrl, not HTML or CSS.
            List<Template> templates = Template.GetTemplateInformationList(schoolId, userId);
            Template template = null;
            if (templates != null)
            {
                foreach (Template item in templates)
                {
                    if (string.Equals(item.Name, templateName, StringComparison.OrdinalIgnoreCase))
                    {
                        template = item;
                        break;
                    }
                }
            }
            return template;
        }

        /// <summary>
        /// Always returns a list, empty when the service reply is null; each entry carries only Id,
        /// Name and PreviewUrl.
        /// </summary>
        public static List<Template> GetTemplateInformationList(int schoolId, int userId)
        {
            List<Template> templates = new List<Template>();
            GetTemplateInformationListRequest request = new GetTemplateInformationListRequest();

            using (cBBSPTemplate templateClient = new cBBSPTemplate(schoolId, userId))
            {
                GetTemplateInformationListReply response = templateClient.GetTemplateInformationList(request);

                if (response != null)
                {
                    foreach (TemplateInformation information in response.InformationList)
                    {
                        templates.Add(new Template
                        {
                            Id = information.Id,
                            Name = information.Name,
                            PreviewUrl = information.PreviewUrl
                        });
                    }
                }
            }

            return templates;
        }
    }
}
