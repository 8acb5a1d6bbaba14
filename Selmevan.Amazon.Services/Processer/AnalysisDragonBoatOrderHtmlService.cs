/*
 * Reads stored HTML of shipment plan pages and copies the values it finds onto the DragonBoatOrder
 * rows with the same PlanNo. The public method loads every matching order in one query. It skips
 * items with empty content or no matching order and parses each remaining page with
 * AnalyticMode_3. The three parsers each walk a different page layout: they select elements by
 * tag, use GetStr or GetDateTime to find a label node and read the text of an ancestor a set
 * number of levels up, and overwrite a field only when a value was found. Each parser sets
 * UpdateTime and calls SaveChanges, so pages are saved one by one, and an error stops the rest of
 * the batch while earlier pages stay saved.
 */
using AppsettingsHelper;
using Microsoft.EntityFrameworkCore;
using NLog;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.ViewData;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using SqlSugar;
using Selmevan.Amazon.Entity.ERP;
using System.Net.Http;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using Selmevan.Amazon.Entity.DragonBoat;

namespace Selmevan.Amazon.Services.Processer
{
    public class AnalysisDragonBoatOrderHtmlService : BaseWebService
    {
        private ILogger logger = LogManager.GetLogger("AnalysisDragonBoatOrderHtmlService");
        /// <summary>
        /// Fills tracked orders in place. The list's PlanNo values drive both the query and the
        /// matching, and a PlanNo that appears twice is parsed twice against the same order.
        /// </summary>
        public void AnalysisDragonBoatOrderHtml(List<DragonBoatOrderHtml>  list)
        {
            var planNoList = list.Select(s=>s.PlanNo).ToList();
            // One query fetches all candidate orders, so the loop below matches in memory. If
            // several orders share a PlanNo, Find takes the first one in this list.
            var dragonBoatOrders = DbContext.DragonBoatOrders.Where(w=>planNoList.Contains(w.PlanNo)).ToList();
            foreach (var item in list)
            {
                if (string.IsNullOrEmpty(item.Content))
                 continue;
                var dragonBoatOrder = dragonBoatOrders.Find(f=>f.PlanNo==item.PlanNo);
                if (dragonBoatOrder==null)
                    continue;
                try
                {
              
                    // Only the newest layout parser runs here. A page in another layout simply
                    // finds no labels and just gets its UpdateTime refreshed.
                    AnalyticMode_3(dragonBoatOrder,item);
                    
                }
                catch (Exception ex)
                {
                   
                    // The failure is logged at Info level and rethrown as a plain Exception with
                    // only the message, so the original type and stack trace are lost and the
                    // remaining items are not processed.
                    logger.Info("解析龙舟计划单:"+item.PlanNo+"出现错误,错误信息："+ex.Message);
                    throw new Exception(ex.Message);
                }
               
            }
        }

        /// <summary>
        /// 新模板
        /// </summary>
        /// <param name="dragonBoatOrder"></param>
        /// <param name="item"></param>
        private void AnalyticMode_3(DragonBoatOrder dragonBoatOrder, DragonBoatOrderHtml item)
        {
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(item.Content);
            HtmlAgilityPack.HtmlNode node = doc.DocumentNode;
            //提单编号
            // SelectNodes gives null when the page has no such element, as a partial or error
            // page may not; an empty collection then stands in for it.
            HtmlNodeCollection htmlNodes = node.SelectNodes("//div");
            foreach (var htmlnode in htmlNodes ?? new HtmlNodeCollection(node))
            {
                // GetStr matches only a div whose own text equals the label exactly, so a div
                // yields at most one field. When a label repeats, the last match in document order
                // wins.
                var BLNO = GetStr(htmlnode, "提货单编号");
                if (!string.IsNullOrEmpty(BLNO))
                {
                    // The "已复制" text that sits beside the value in the parent's text is removed;
                    // nothing else is trimmed here.
                    dragonBoatOrder.BLNO = BLNO.Replace("已复制", "");
                }
                //集装箱编号
                var ContainerNo = GetStr(htmlnode, "集装箱箱号和类型");
                if (!string.IsNullOrEmpty(ContainerNo))
                {
                    // Splits on the full-width bar '｜', not ASCII '|'. For example,
                    // "ABCD1234567｜40HQ" keeps "ABCD1234567".
                    dragonBoatOrder.ContainerNo = ContainerNo.Replace("已复制", "").Trim().Split('｜')[0];
                }
                //离开时间
                var departTimeStr = GetStr(htmlnode, "预计开船时间");
                if (!string.IsNullOrEmpty(departTimeStr))
                {
                    DateTime departTime = new DateTime();
                    // Parsing uses the current culture, and text it can't read leaves the stored
                    // departure time unchanged.
                    if (DateTime.TryParse(departTimeStr,out departTime))
                    {
                        dragonBoatOrder.DepartureTime = departTime;
                    }
                }
                //到达时间
                var portOfDischargeTimeStr = GetStr(htmlnode, "预计到港时间");
                if (!string.IsNullOrEmpty(portOfDischargeTimeStr))
                {
                    DateTime portOfDischargeTime = new DateTime();
                    if (DateTime.TryParse(portOfDischargeTimeStr, out portOfDischargeTime))
                    {
                        dragonBoatOrder.PortOfDischargeTime = portOfDischargeTime;
                    }
                }
                //配送时间
                var DeliveryTimeStr = GetStr(htmlnode, "当前预计配送时间", 2);
                if (!string.IsNullOrEmpty(DeliveryTimeStr))
                {

                    // Unlike the other fields, this is assigned even when GetDateTime finds no '年'
                    // and returns null, so the stored delivery time is cleared then.
                    dragonBoatOrder.DeliveryTime = GetDateTime(DeliveryTimeStr);
                   
                }
                //仓库验货体积
                var VolumeStr = GetStr(htmlnode, "总体积");
                if (!string.IsNullOrEmpty(VolumeStr))
                {
                    // Volume is stored only when the label's third ancestor says "已与承运商确认". Fewer
                    // than three ancestors makes ParentNode null and throws, which aborts the
                    // batch through the caller's catch.
                    if (htmlnode.ParentNode.ParentNode.ParentNode.InnerText.Contains("已与承运商确认"))
                    {
                        decimal Volume = 0;
                        // Keeps the first space-separated token, as in "1.25 CBM" giving "1.25". A
                        // leading space leaves an empty first token, so TryParse fails and nothing
                        // is stored.
                        VolumeStr = VolumeStr.Split(' ')[0];
                        if (decimal.TryParse(VolumeStr,out Volume))
                        {
                            dragonBoatOrder.WarehousingVolume =Volume;
                        }
                    }
                  
                }
                //仓库验货重量
                var WeightStr = GetStr(htmlnode, "总重量");
                if (!string.IsNullOrEmpty(WeightStr))
                {
                    if (htmlnode.ParentNode.ParentNode.ParentNode.InnerText.Contains("已与承运商确认"))
                    {
                        decimal weight = 0;
                        WeightStr = WeightStr.Split(' ')[0];
                        if (decimal.TryParse(WeightStr, out weight))
                        {
                            dragonBoatOrder.WarehousingGrossWeight = weight;
                        }
                    }
                  
                }
            }
            
            //空箱时间
            htmlNodes = node.SelectNodes("//kat-label");
            // kat-label elements carry the English-suffixed labels, and their values sit in
            // ancestors at various depths given by each lookup.
            foreach (var htmlnode in htmlNodes ?? new HtmlNodeCollection(node))
            {
                var returnTimeStr = GetStr(htmlnode, "空箱退回Empty return");
                if (!string.IsNullOrEmpty(returnTimeStr))
                {
                    // "—", with any whitespace around it, marks a date that is not yet known. Any
                    // other value is cut to its first token and converted with Convert.ToDateTime,
                    // which throws on bad text and aborts the whole batch.
                    if (returnTimeStr.Trim() != "—")
                    {
                        returnTimeStr = returnTimeStr.Trim().Split(' ')[0];
                        dragonBoatOrder.ArriveWarehouseTime = Convert.ToDateTime(returnTimeStr);
                    }
                }
                // Five levels up the text holds the route over several lines. Each line is looked
                // up in PortCodeEnum, and the last line that names a port sets PortOfDeparture.
                var PortOfDeparture = GetStr(htmlnode, "配送地点Shipping route",5);
                if (!string.IsNullOrEmpty(PortOfDeparture))
                {
                    foreach (var routeLine in PortOfDeparture.Trim().Split("\r\n"))
                    {
                        PortOfDeparture = SwitchPortOfDeparture(routeLine.Trim());
                        if (!string.IsNullOrEmpty(PortOfDeparture))
                        {
                            dragonBoatOrder.PortOfDeparture = PortOfDeparture;
                        }
                    }
                }
                var EstimatedAmountStr = GetStr(htmlnode, "预计价格Price",2);
                if (!string.IsNullOrEmpty(EstimatedAmountStr))
                {
                    // Takes the third space-separated token and drops "USD", so "a b 1234.50USD"
                    // gives 1234.50. Fewer than three tokens or unparsable text throws and stops
                    // the batch.
                    EstimatedAmountStr = EstimatedAmountStr.Trim().Split(' ')[2].Replace("USD", "");
                    dragonBoatOrder.EstimatedAmount = Convert.ToDecimal(EstimatedAmountStr);
                }
                // The level-2 ancestor is tried first; the level-4 lookup below fills StuffingType
                // only if it is still empty, including any value already held by the order from
                // before.
                var ContainerTypeStr = GetStr(htmlnode, "集装箱类型Container type",2);
                if (!string.IsNullOrEmpty(ContainerTypeStr))
                {
                    // The check is case-sensitive and LCL is tested before FCL. The stored labels
                    // have no spaces, unlike those AnalyticMode_1 writes for the same types.
                    if (ContainerTypeStr.Contains("LCL"))
                    {
                        dragonBoatOrder.StuffingType = "海运拼箱(LCL)";
                    }
                    else if (ContainerTypeStr.Contains("FCL"))
                    {
                        dragonBoatOrder.StuffingType = "海运整箱(FCL)";
                    }
                }
                ContainerTypeStr = GetStr(htmlnode, "集装箱类型Container type", 4);
                if (!string.IsNullOrEmpty(ContainerTypeStr)&& string.IsNullOrEmpty(dragonBoatOrder.StuffingType))
                {
                    if (ContainerTypeStr.Contains("LCL"))
                    {
                        dragonBoatOrder.StuffingType = "海运拼箱(LCL)";
                    }
                    else if (ContainerTypeStr.Contains("FCL"))
                    {
                        dragonBoatOrder.StuffingType = "海运整箱(FCL)";
                    }
                }

            }
            //仓库编号
            htmlNodes = node.SelectNodes("//kat-section-header");
            // An explicit null check replaces the empty-collection fallback used above.
            if (htmlNodes!=null)
            {
                foreach (var htmlnode in htmlNodes)
                {
                    string str = htmlnode.OuterHtml;
                    // The header's markup must contain "已配送至亚马逊运营中心". The warehouse code is then
                    // the untrimmed text of its first child's text nodes, and the last such node
                    // wins.
                    if (str.Contains("已配送至亚马逊运营中心"))
                    {
                        if (htmlnode.ChildNodes.Count > 0)
                        {
                            foreach (var childNode in htmlnode.ChildNodes[0].ChildNodes)
                            {
                                if (childNode.Name == "#text")
                                {
                                    dragonBoatOrder.GoalWarehouseCode = childNode.InnerText;
                                }
                            }
                        }
                    }

                }
            }
            

            // UpdateTime is set even when nothing matched. SaveChanges also writes any other
            // pending changes in the shared context.
            dragonBoatOrder.UpdateTime = DateTime.Now;
            DbContext.SaveChanges();
        }

        /// <summary>
        /// 第一种解析模板
        /// </summary>
        /// <param name="dragonBoatOrder"></param>
        /// <param name="item"></param>
        private void AnalyticMode_1(DragonBoatOrder dragonBoatOrder, DragonBoatOrderHtml item)
        {
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(item.Content);
            HtmlAgilityPack.HtmlNode node = doc.DocumentNode;
            // Unlike AnalyticMode_3, there is no empty fallback here, so a page without <p>
            // elements makes the loop throw.
            HtmlNodeCollection htmlNodes = node.SelectNodes("//p");
            foreach (var htmlnode in htmlNodes)
            {
                //提单号
                var BLNO = GetStr(htmlnode, "提货单编号", 2);
                if (!string.IsNullOrEmpty(BLNO))
                {
                    dragonBoatOrder.BLNO = BLNO;
                }
                //集装箱编号
                var ContainerNo = GetStr(htmlnode, "集装箱箱号和类型", 2);
                if (!string.IsNullOrEmpty(ContainerNo))
                {
                    // For example, "ABCD1234567｜40HQ" keeps "ABCD1234567".
                    var containerParts = ContainerNo.Split('｜');
                    if (containerParts.Count() > 0)
                    {
                        dragonBoatOrder.ContainerNo = containerParts[0];
                    }
                    else
                    {
                        dragonBoatOrder.ContainerNo = ContainerNo;
                    }
                }
                //到达卸货港
                var PortOfDischargeTime = GetDateTime(htmlnode, "已到达卸货港");
                if (PortOfDischargeTime != null)
                {
                    dragonBoatOrder.PortOfDischargeTime = PortOfDischargeTime;
                }
                //配送站
                var ArriveWarehouseTime = GetDateTime(htmlnode, "货物已送达 FC 场地");
                if (ArriveWarehouseTime != null)
                {
                    dragonBoatOrder.ArriveWarehouseTime = ArriveWarehouseTime;
                }
                //如果已经被FBA检测需要赋值
                var confirmedStr = GetStr(htmlnode, "已与承运商确认",1);
                if (!string.IsNullOrEmpty(confirmedStr))
                {
                    if(confirmedStr.Contains("总重量"))
                    {
                        var weightIndex = confirmedStr.IndexOf("总重量");
                        // Everything after "总重量" is kept, with the labels and "KG" removed, so
                        // "总重量 350 KG" gives "350". Any other trailing text makes TryParse fail
                        // and leaves the weight unchanged.
                        var weightStr = confirmedStr.Substring(weightIndex).Replace("总重量", "").Replace("KG","").Trim();
                        decimal weight;
                        if (decimal.TryParse(weightStr, out weight))
                        {
                            dragonBoatOrder.WarehousingGrossWeight = Convert.ToDecimal(weightStr);
                        }
                    }
                   
                    if (confirmedStr.Contains("总体积"))
                    {
                        var volumeIndex = confirmedStr.IndexOf("总体积");
                        var packageIndex = confirmedStr.IndexOf("总包裹");
                        // Substring's second argument is a length, not an end index. The value
                        // packageIndex - volumeIndex was probably intended. It also throws when "总包裹" is
                        // missing (-1) or the length runs past the end.
                        var volumeStr = confirmedStr.Substring(volumeIndex, packageIndex).Replace("总体积", "").Replace("CBM", "").Trim();
                        decimal volume;
                        if (decimal.TryParse(volumeStr, out volume))
                        {
                            dragonBoatOrder.WarehousingVolume = Convert.ToDecimal(volumeStr);
                        }
                    }
                   
                }
                //上一填有可能这里放的是仓库编号
                var GoalWarehouseCodeStr = GetStr(htmlnode, "配送地点", 4);
                if (!string.IsNullOrEmpty(GoalWarehouseCodeStr))
                {
                    foreach (var line in GoalWarehouseCodeStr.Trim().Split("\r\n"))
                    {
                        var PortOfDepartureTemp = SwitchPortOfDeparture(line.Trim());
                        if (!string.IsNullOrEmpty(PortOfDepartureTemp))
                        {
                            dragonBoatOrder.PortOfDeparture = PortOfDepartureTemp;
                        }
                        var GoalWarehouseCodeTemp = SwitchGoalWarehouseCode(line.Trim());
                        if (!string.IsNullOrEmpty(GoalWarehouseCodeTemp))
                        {
                            dragonBoatOrder.GoalWarehouseCode = GoalWarehouseCodeTemp;
                        }
                    }
                }
                // The direct parent is tried first and the third ancestor only when that gave
                // nothing. ToUpper makes the LCL/FCL test case-insensitive, and the stored labels
                // contain spaces.
                var StuffingTypeStr = GetStr(htmlnode, "集装箱类型",1);
                if (!string.IsNullOrEmpty(StuffingTypeStr))
                {
                    if (StuffingTypeStr.ToUpper().Contains("LCL"))
                    {
                        dragonBoatOrder.StuffingType = "海运拼箱 (LCL) ";
                    }
                    else if (StuffingTypeStr.ToUpper().Contains("FCL"))
                    {
                        dragonBoatOrder.StuffingType = "海运整箱 (FCL) ";
                    }
                }
                else
                {
                    var StuffingTypeStr_2 = GetStr(htmlnode, "集装箱类型",3);
                    if (!string.IsNullOrEmpty(StuffingTypeStr_2))
                    {
                        if (StuffingTypeStr_2.ToUpper().Contains("LCL"))
                        {
                            dragonBoatOrder.StuffingType = "海运拼箱 (LCL) ";
                        }
                        else if (StuffingTypeStr_2.ToUpper().Contains("FCL"))
                        {
                            dragonBoatOrder.StuffingType = "海运整箱 (FCL) ";
                        }
                    }
                }
                var EstimatedAmountStr = GetStr(htmlnode, "预计价格",1);
                if (!string.IsNullOrEmpty(EstimatedAmountStr))
                {
                    // After turning "&nbsp;" into spaces, the amount is the second token, as in
                    // "USD 1234.5" giving 1234.5.
                    var EstimatedAmountArray = EstimatedAmountStr.Replace("&nbsp;", " ").Split(' ');
                    decimal amount;
                    if (EstimatedAmountArray.Length>0 && decimal.TryParse(EstimatedAmountArray[1], out amount))
                    {
                        dragonBoatOrder.EstimatedAmount = Convert.ToDecimal(EstimatedAmountArray[1]);
                    }
                    
                }
            }
            // Dates in this layout are read three levels above the h2 headings.
            htmlNodes = node.SelectNodes("//h2");
            foreach (var htmlnode in htmlNodes)
            {
                //离开时间
                var DepartureTime = GetDateTime(htmlnode, "运输途中", 3);
                if (DepartureTime != null) dragonBoatOrder.DepartureTime = DepartureTime;
                //配送时间
                var DeliveryTime = GetDateTime(htmlnode, "正在配送", 3);
                if(DeliveryTime!=null) dragonBoatOrder.DeliveryTime = DeliveryTime;
                //仓库编号
                var GoalWarehouseCode = GetStr(htmlnode, "已配送至亚马逊运营中心");
                if (!string.IsNullOrEmpty(GoalWarehouseCode))
                {
                    // Keeps the text before the first '-', trimmed, so "ABC1 - City" gives "ABC1".
                    GoalWarehouseCode = GoalWarehouseCode.Split('-')[0].Trim();
                    dragonBoatOrder.GoalWarehouseCode = GoalWarehouseCode;
                }
            }


            dragonBoatOrder.UpdateTime =DateTime.Now;
            DbContext.SaveChanges();
        }

        /// <summary>
        /// 第二种解析模板
        /// </summary>
        private void AnalyticMode_2(DragonBoatOrder dragonBoatOrder, DragonBoatOrderHtml item)
        {
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(item.Content);
            HtmlAgilityPack.HtmlNode node = doc.DocumentNode;
            // This layout puts labels in h4, h3, h6 and p elements. Each SelectNodes result is
            // used without a null check, so a page missing any of these tags throws.
            HtmlNodeCollection htmlNodes = node.SelectNodes("//h4");
            foreach (var htmlnode in htmlNodes)
            {
                //提单号
                var BLNO = GetStr(htmlnode, "提单编号");
                if (!string.IsNullOrEmpty(BLNO))
                {
                    dragonBoatOrder.BLNO = BLNO;
                }
                //集装箱编号
                var ContainerNo = GetStr(htmlnode, "集装箱编号");
                if (!string.IsNullOrEmpty(ContainerNo))
                {
                    dragonBoatOrder.ContainerNo = ContainerNo;
                }
                //离开时间
                var DepartureTime = GetDateTime(htmlnode, "已离开");
                if (DepartureTime!=null)
                {
                    dragonBoatOrder.DepartureTime = DepartureTime;
                }
                //到达时间
                var PortOfDischargeTime = GetDateTime(htmlnode, "已到达卸货港");
                if (PortOfDischargeTime!=null)
                {
                    dragonBoatOrder.PortOfDischargeTime = PortOfDischargeTime;
                }
                //配送时间
                var DeliveryTime = GetDateTime(htmlnode, "从卸货港出发");
                if (DeliveryTime!=null)
                {
                    dragonBoatOrder.DeliveryTime = DeliveryTime;
                }
                //配送站
                var ArriveWarehouseTime = GetDateTime(htmlnode, "货物已交付");
                if (ArriveWarehouseTime != null)
                {
                    dragonBoatOrder.ArriveWarehouseTime = ArriveWarehouseTime;
                }
            }
            htmlNodes = node.SelectNodes("//h3");
            foreach (var htmlnode in htmlNodes)
            {
                //启运港
                var PortOfDeparture = GetStr(htmlnode, "启运港", 3);
                if (!string.IsNullOrEmpty(PortOfDeparture))
                {
                    // Keeps the part before the first full-width comma '，'.
                    PortOfDeparture = PortOfDeparture.Split('，')[0];
                    dragonBoatOrder.PortOfDeparture = PortOfDeparture;
                }
                //报价金额
                var EstimatedAmountstr = GetStr(htmlnode, "货件详细信息");
                if (!string.IsNullOrEmpty(EstimatedAmountstr))
                {
                    // The amount is the second space-separated token after the "&nbsp;"
                    // replacement; a missing token or unparsable text throws.
                    dragonBoatOrder.EstimatedAmount =Convert.ToDecimal(EstimatedAmountstr.Replace("&nbsp;", " ").Split(' ')[1]);
                }
            }
            htmlNodes = node.SelectNodes("//h6");
            foreach (var htmlnode in htmlNodes)
            {
                //装箱类型
                var StuffingType = GetStr(htmlnode, "货运方式");
                if (!string.IsNullOrEmpty(StuffingType))
                {
                    dragonBoatOrder.StuffingType = StuffingType;
                }
                //仓库编号
                var GoalWarehouseCode = GetStr(htmlnode, "配送地址");
                if (!string.IsNullOrEmpty(GoalWarehouseCode))
                {

                    GoalWarehouseCode = GoalWarehouseCode.Split('-')[0].Trim();
                    dragonBoatOrder.GoalWarehouseCode = GoalWarehouseCode;
                }
                // When both address labels occur, this second label is read later and so overrides
                // the first.
                GoalWarehouseCode = GetStr(htmlnode, "亚马逊分拨中心所在位置");
                if (!string.IsNullOrEmpty(GoalWarehouseCode))
                {

                    GoalWarehouseCode = GoalWarehouseCode.Split('-')[0].Trim();
                    dragonBoatOrder.GoalWarehouseCode = GoalWarehouseCode;
                }
            }
            htmlNodes = node.SelectNodes("//p");
            foreach (var htmlnode in htmlNodes)
            {
                var WarehousingGrossWeight = GetStr(htmlnode, "总重量");
                if (!string.IsNullOrEmpty(WarehousingGrossWeight))
                {
                    // Keeps the first space-separated token; Convert.ToDecimal throws on text it
                    // can't read.
                    WarehousingGrossWeight = WarehousingGrossWeight.Split(' ')[0];
                    dragonBoatOrder.WarehousingGrossWeight =Convert.ToDecimal(WarehousingGrossWeight);
                }
                var WarehousingVolume = GetStr(htmlnode, "总体积");
                if (!string.IsNullOrEmpty(WarehousingVolume))
                {
                    WarehousingVolume = WarehousingVolume.Split(' ')[0];
                    dragonBoatOrder.WarehousingVolume = Convert.ToDecimal(WarehousingVolume);
                }
            }


            dragonBoatOrder.UpdateTime = DateTime.Now;
            DbContext.SaveChanges();
        }
        /// <summary>
        /// Returns the text of the ancestor parentLevel levels up (1 is the direct parent) with
        /// every occurrence of the keyword removed, so a parent text of "总体积1.2 CBM" gives "1.2
        /// CBM". The node's whole text must equal the keyword, whitespace included. A result
        /// containing "--" counts as no value and yields an empty string. Climbing past the root
        /// throws inside the loop before the null check is reached.
        /// </summary>
        private string GetStr(HtmlNode htmlNode, string keyword, int parentLevel = 1)
        {
            if (htmlNode.InnerText == keyword)
            {
                var parent = htmlNode.ParentNode;
                for (int i = 1; i < parentLevel; i++)
                {
                    parent = parent.ParentNode;
                }
                if (parent != null)
                {
                    string innerText = parent.InnerText.Replace(keyword, "");
                    if (!innerText.Contains("--"))
                    {
                        return innerText;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Matches on Contains rather than equality, so any node whose text includes the keyword
        /// qualifies. The date is read from the ancestor's text at the first '年'.
        /// </summary>
        private DateTime? GetDateTime(HtmlNode htmlNode, string keyword, int parentLevel = 1)
        {
            if (htmlNode.InnerText.Contains(keyword))
            {
                var parent = htmlNode.ParentNode;
                for (int i = 1; i < parentLevel; i++)
                {
                    parent = parent.ParentNode;
                }
                if (parent != null)
                {
                    try
                    {
                        var index = parent.InnerText.IndexOf("年");
                        if(index<0)
                        {
                            return null;
                        }
                        // The slice starts four characters before '年', so a '年' at index 10 starts
                        // it at index 6. Fewer than four preceding characters throws, and the
                        // catch rethrows it as a plain Exception with only the message.
                        var dateText = parent.InnerText.Substring(index - 4);
                        // The anchored pattern must match right at the slice start, so in practice
                        // the year has to be four digits. Anything else returns null.
                        var match = System.Text.RegularExpressions.Regex.Match(dateText, @"^(?<year>\d{2,4})年(?<month>\d{1,2})月(?<day>\d{1,2})日");
                        if (string.IsNullOrEmpty(match.Value))
                        {
                            return null;
                        }
                        return Convert.ToDateTime(match.Value);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(ex.Message);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Checks whether the line contains each PortCodeEnum member's name and returns that
        /// member's EnumValueAttr CnName. When several names match, the last one in enum order
        /// wins. Members without the attribute are skipped, and no match gives an empty string.
        /// </summary>
        private string SwitchPortOfDeparture(string str)
        {
            var result = string.Empty;
            var portCodeList = Enum.GetValues(typeof(PortCodeEnum));
            foreach (var item in portCodeList)
            {
                if (str.Contains(item.ToString()))
                {
                    FieldInfo fd = item.GetType().GetField(item.ToString());
                    EnumValueAttr attr = fd?.GetCustomAttributes(typeof(EnumValueAttr), false).FirstOrDefault() as EnumValueAttr;
                    if (attr != null)
                        result = attr.CnName;
                }
            }
            return result;
        }
        /// <summary>
        /// This is the same lookup as SwitchPortOfDeparture, run over the GoalWarehouseCode enum
        /// instead.
        /// </summary>
        private string SwitchGoalWarehouseCode(string str)
        {
            var result = string.Empty;
            var warehouseCodeList = Enum.GetValues(typeof(GoalWarehouseCode));
            foreach (var item in warehouseCodeList)
            {
                if (str.Contains(item.ToString()))
                {
                    FieldInfo fd = item.GetType().GetField(item.ToString());
                    EnumValueAttr attr = fd?.GetCustomAttributes(typeof(EnumValueAttr), false).FirstOrDefault() as EnumValueAttr;
                    if (attr != null)
                        result = attr.CnName;
                }
            }
            return result;
        }
        /// <summary>
        /// This works like the node-based GetDateTime, but without a catch, so a short prefix
        /// before '年' or an unreadable date throws straight to the caller.
        /// </summary>
        private DateTime? GetDateTime(string str)
        {
            var index = str.IndexOf("年");
            if (index < 0)
            {
               return null;
            }
            var dateText = str.Substring(index - 4);
            var match = System.Text.RegularExpressions.Regex.Match(dateText, @"^(?<year>\d{2,4})年(?<month>\d{1,2})月(?<day>\d{1,2})日");
            if (string.IsNullOrEmpty(match.Value))
            {
                return null;
            }
            return Convert.ToDateTime(match.Value);
        }
    }
}
