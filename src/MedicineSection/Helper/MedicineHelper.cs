/*
 * Fetches one medicine's page and image from an external medicine site and turns the page into a
 * DalilalDwaaModel. GetFromDalilalDwaa first calls DownloadImage to save the picture locally, then
 * requests the page through the logging HTTP service and walks the HTML of its main element with
 * HtmlAgilityPack. Fields are read in a fixed order: title and price, then trade name, scientific
 * name, companies, description and alternatives. All of this rests on the page keeping its current
 * layout.
 */
using AutoMapper;
using Chronicle.Services;
using ClinicMangerService.MedicalOperationSection;
using ClinicMangerService.MedicineSection.Helper;
using ClinicMangerViewModel.MedicineSection;
using HealthyPlusCore.Enums;
using HealthyPlusModel;
using HtmlAgilityPack;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
namespace ClinicMangerService.MedicineSection.Helper
{
    public class MedicineHelper : BaseService, IMedicineHelper
    {
        /// <summary>
        /// Base address for both the page URL and the image URL.
        /// </summary>
        private readonly string url = "https://dalilaldwaa.com/";
        #region constructor
        public MedicineHelper(HealthyPlusContext context, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : base(context, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }
        #endregion
        /// <summary>
        /// Returns null only when the page request fails; parsing has no catch, so a page that
        /// lacks an expected node throws to the caller.
        /// </summary>
        public async Task<DalilalDwaaModel> GetFromDalilalDwaa(int key, string mangerId)
        {
            // The image download runs before the page request; Image is set to "{key}.png" only
            // when the file was saved.
            var flag = await DownloadImage(key, mangerId);
            #region url to download medicine html 
            var url = this.url + "view-medicine/" + key;
            var resultModel = new DalilalDwaaModel()
            {
                Key = key,
                Image = flag ? key + ".png" : string.Empty
            };
            #endregion
            #region Request
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            var response = await externalLogService.LogAsync(request, HttpClientRequestLogTypeEnum.DalilalDwaa);
            #endregion
            #region response 
            if (!response.IsSuccessStatusCode)
            {
                return null;
            }
            #endregion
            #region responseStirng
            var responseString = await response.Content.ReadAsStringAsync();
            // Splitting on "<main" and "</main>" and rewrapping keeps only the main element. For
            // "...<main id='m'>body</main>..." mainParts[1] is " id='m'>body</main>...",
            // mainContent is " id='m'>body", and the loaded HTML is "<main id='m'>body</main>".
            var mainParts = responseString.Split(new[] { "<main" }, StringSplitOptions.None);
            var mainStart = mainParts[1];
            var mainContent = mainStart.Split(new[] { "</main>" }, StringSplitOptions.None)[0];
            #endregion
            var document = new HtmlDocument();
            document.LoadHtml($"<main{mainContent}</main>");
            // The first row holds name, price, trade name, scientific name and companies; the
            // second holds the description.
            var rowNodes = document.DocumentNode.SelectNodes("//div[@class='row']");
            #region main details(name , price )
            var details = rowNodes[0].SelectSingleNode(".//h1");
            // The title is the h1 markup before the price paragraph.
            resultModel.Title = details.InnerHtml.Split(new[] { "<p class=\"m-price\">" }, StringSplitOptions.None)[0].Trim();
            // Everything but digits and dots is stripped before parsing, so a price such as
            // "1,250.50 EGP" becomes 1250.50; if parsing fails, Price is 0.
            float.TryParse(Regex.Replace(details.InnerHtml.Split(new[] { "<p class=\"m-price\">" }, StringSplitOptions.None)[1].Split(new[] { "</p>" }, StringSplitOptions.None)[0], @"[^\d.]", ""), NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var price);
            resultModel.Price = price;
            #endregion
            #region TradeName(التركيب الدوائي)
            // An XPath that starts with // searches the whole document, not just rowNodes[0], so
            // this is the first even div on the page.
            var tradeNameDiv = rowNodes[0].SelectSingleNode("//div[@class='even']");
            // Removing the h2 heading leaves only the value in InnerText.
            tradeNameDiv.SelectSingleNode(".//h2").Remove();
            resultModel.TradeName = tradeNameDiv.InnerText.Trim();
            #endregion
            #region ScientificName(الاسم الدوائي)
            var oddDivs = rowNodes[0].SelectNodes("//div[@class='odd']");
            // The scientific name is taken from the last odd div.
            var scientificNameDiv = oddDivs[oddDivs.Count - 1];
            scientificNameDiv.SelectSingleNode(".//h2").Remove();
            resultModel.ScientificName = scientificNameDiv.InnerText.Trim();
            #endregion
            #region MedicineCompanieKeys(شركة الدواء)
            // Companies are the links in the last even div.
            var companyLinks = rowNodes[0].SelectNodes("//div[@class='even']").Last().SelectNodes(".//a");
            foreach (var companyLink in companyLinks)
            {
                // The key is the href segment after the first slash, so "a/42" gives 42; a
                // non-numeric segment makes int.Parse throw. Commas are stripped from the name.
                resultModel.MedicineCompanieKeys.Add(new DalilalDwaaCompanyModel
                {
                    Key = int.Parse(companyLink.Attributes["href"].Value.Split("/", StringSplitOptions.None)[1]),
                    Name = companyLink.InnerText.Trim().Replace(",", "")
                });
            }
            #endregion
            #region Description(الوصف)
            var descriptionDiv = rowNodes[1].SelectSingleNode("//div[@class='tab-pane fade text-left' and @id='english-desc']");
            resultModel.Description = descriptionDiv.InnerText.Trim();
            #endregion
            #region MedicineAlternativeKeys(البدائل)
            // The first hidden input carries an HTML-encoded JSON list of alternatives, of which
            // only the ids are kept. If deserialization yields null, MedicineAlternativeKeys
            // becomes null.
            var alternativesInput = document.DocumentNode.SelectSingleNode("//input[@type='hidden']");
            if (alternativesInput != null)
            {
                string jsonValue = alternativesInput.GetAttributeValue("value", "");
                string decodedJson = HttpUtility.HtmlDecode(jsonValue);
                var mapList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DalilalDwaaMapModel>>(decodedJson);
                resultModel.MedicineAlternativeKeys = mapList?.Select(s => s.Id).ToList();
            }
            #endregion
            #region return
            return resultModel;
            #endregion
        }
        #region functions
        /// <summary>
        /// Returns true only when the file was written. It returns false on a non-success status
        /// and after a logged exception.
        /// </summary>
        private async Task<bool> DownloadImage(int key, string mangerId)
        {
            var url = this.url + "data/medicine/" + key + ".png";
            try
            {
                #region defind image path
                // ContentRootKey is the configuration key string, not a resolved directory, so the
                // path is relative to the current directory.
                var contentRootKey = WebHostDefaults.ContentRootKey;
                string filePath = Path.Combine(contentRootKey, "Drugs", $"{key}.png");
                string directoryPath = Path.GetDirectoryName(filePath);
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                #endregion
                #region delete image if exit
                // The old file is deleted first, so a failed download leaves no image from an
                // earlier call.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath); 
                }
                #endregion
                #region GET AND DOWNLOAD IMAGE
                // This request uses a new HttpClient directly rather than the logging service used
                // for the page.
                using (HttpClient client = new HttpClient())
                {
                    HttpResponseMessage response = await client.GetAsync(url);
                    if (response.IsSuccessStatusCode)
                    {
                        // Save the image to a file
                        using (Stream stream = await response.Content.ReadAsStreamAsync())
                        {
                            using (FileStream fileStream = File.Create(filePath))
                            {
                                await stream.CopyToAsync(fileStream);

                                return true;
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                #endregion
            }
            catch (Exception e)
            {

                // The error is logged against the medicine key, and the method returns false.
                await this.LogError(e, key);
                return default;

            }

        }
        #endregion



    }
}
