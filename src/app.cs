/*
 * Holds the app's fixed road tables and its cached feeds, and answers questions about them by
 * route, by town and by position. Two tables are parsed from embedded JSON when the class is first
 * used: routes keyed by name, and towns with coordinates. Section, webcam, sign and condition
 * feeds are downloaded into text files through ISaveAndLoad, and the sign, webcam and condition
 * getters reparse their file on every call. Device positions pass through LocationChanged into
 * lastLoc.txt, which GetLastLocationSync and the nearest-town lookups read back. On start and
 * resume, sections are fetched before conditions, and route or town queries join sections to
 * conditions by road code and sort interstates first, then US and WY highways.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using WyoRoad.Models;
using Plugin.Geolocator;
using System.Net.Http;
using WyoRoad.Parsers;
using WyoRoad.Views;
using System.Linq;
using Newtonsoft.Json;
using System.Threading.Tasks;
using WyoRoad.Interfaces;
using Plugin.Geolocator.Abstractions;
using Condition = WyoRoad.Models.Condition;

namespace WyoRoad
{
    public partial class App : Application
    {
        /// <summary>
        /// Parsed once, when the class is first used, into Route objects that each carry an id, a
        /// display name and a sections array of codes. The name, such as "I 25", is what
        /// GetRouteSections compares with each section's common names. Several codes appear under
        /// more than one route; DOUGI25NCASPD, for example, is listed under I 25, US 87, US 20 and
        /// US 26, so one section can belong to several routes. Because this is a static field
        /// initializer, JSON that failed to parse would throw when App is first touched.
        /// </summary>
        public static IEnumerable<Route> Routes = JsonConvert.DeserializeObject<IEnumerable<Route>>(@"

[

    {
        ""id"": ""I - 25"",
        ""name"": ""I 25"",
        ""sections"": [
         ""BUFI25SKAYCD"",
         ""BUFI25SKAYCI"",
           ""KAYCI25NBUFD"",
         ""KAYCI25NBUFI"",
        ""KAYCI25SMIDD"",
         ""KAYCI25SMIDI"",
             ""MIDI25NKAYCD"",
         ""MIDI25NKAYCI"",
             ""MIDI25SCASPD"",
         ""MIDI25SCASPI"",
              ""CASPI25NMIDD"",
         ""CASPI25NMIDI"",
             ""CASPI25SDOUGD"",
         ""CASPI25SDOUGI"",
             ""DOUGI25NCASPD"",
         ""DOUGI25NCASPI"",
              ""DOUGI25SWHED"",
         ""DOUGI25SWHEI"",
        ""GLENI25ND"",
         ""GLENI25NI"",
             ""GLENI25SD"",
         ""GLENI25SI"",
                ""WHEI25NDOUGD"",
         ""WHEI25NDOUGI"",
              ""WHEI25SCHUGD"",
         ""WHEI25SCHUGI"",
              ""CHUGI25NWHED"",
         ""CHUGI25NWHEI"",
             ""CHUGI25SCHEYD"",
         ""CHUGI25SCHEYI"",
               ""CHEYI25NCHUGD"",
         ""CHEYI25NCHUGI"",
             ""CHEYI25SCOLD"",
         ""CHEYI25SCOLI""
      ]
   },
    {
        ""id"": ""I-80"",
        ""name"": ""I 80"",
        ""sections"": [
  
   ""PBI80ENEBD"",
   ""PBI80ENEBI""
  ,
  
   ""PBI80WCHEYD"",
   ""PBI80WCHEYI""
  ,
  
   ""CHEYI80EPBD"",
   ""CHEYI80EPBI""
  ,
  
   ""CHEYI80WLARD"",
   ""CHEYI80WLARI""
  ,
  
   ""CHEYI80WHARD"",
   ""CHEYI80WHARI""
  ,
  
   ""LARI80ECHEYBD"",
   ""LARI80ECHEYBI""
  ,
  
   ""LARI80ECHEYD"",
   ""LARI80ECHEYI""
  ,
  
   ""LARI80WRAWD"",
   ""LARI80WRAWI""
  ,
  
   ""ARLI80ED"",
   ""ARLI80EI""
  ,
  
   ""ARLI80WD"",
   ""ARLI80WI""
  ,
  
   ""EMI80ED"",
   ""EMI80EI""
  ,
  
   ""EMI80WD"",
   ""EMI80WI""
  ,
  
   ""RAWI80ELARD"",
   ""RAWI80ELARI""
  ,
  
   ""RAWI80WRSD"",
   ""RAWI80WRSI""
  ,
  
   ""WAMI80ED"",
   ""WAMI80EI""
  ,
  
   ""WAMI80WD"",
   ""WAMI80WI""
  ,
  
   ""PDI80ED"",
   ""PDI80EI""
  ,
  
   ""PDI80WD"",
   ""PDI80WI""
  ,
  
   ""RSI80ERAWD"",
   ""RSI80ERAWI""
  ,
  
   ""RSI80WGRAD"",
   ""RSI80WGRAI""
  ,
  
   ""GRAI80ERSD"",
   ""GRAI80ERSI""
  ,
  
   ""GRAI80WLYMD"",
   ""GRAI80WLYMI""
  ,
  
   ""LYMI80EGRAD"",
   ""LYMI80EGRAI""
  ,
  
   ""LYMI80WEVAND"",
   ""LYMI80WEVANI""
  ,
  
   ""EVANI80ELYM2D"",
   ""EVANI80ELYM2I""
  ,
  
   ""EVANI80ELYMD"",
   ""EVANI80ELYMI""
  ,
  
   ""EVANI80WUTD"",
   ""EVANI80WUTI""
  
]
   },
    {
        ""id"": ""I-90"",
        ""name"": ""I 90"",
        ""sections"": [
               ""SUNI90ESDD"",
         ""SUNI90ESDI"",
             ""SUNI90WMORD"",
         ""SUNI90WMORI"",
             ""MORI90ESUND"",
         ""MORI90ESUNI"",
             ""MORI90WGILD"",
         ""MORI90WGILI"",
              ""GILI90EMORD"",
         ""GILI90EMORI"",
               ""GILI90WBUFD"",
         ""GILI90WBUFI"",
            
            
            
            
         ""BUFI90EGILD"",
         ""BUFI90EGILI"",
         ""BUFI90NSHERD"",
         ""BUFI90NSHERI"",
             ""SHERI90SBUFD"",
         ""SHERI90SBUFI"",
       
      
        
        
         ""SHERI90ND"",
         ""SHERI90NI"",
         ""SHERI90NMONTD"",
         ""SHERI90NMONTI""
        
      
        
      ]
   },
    {
        ""id"": ""US-87"",
        ""name"": ""US 87"",
        ""sections"": [
         ""BUFI25SKAYCD"",
         ""BUFI25SKAYCI"",
         ""BUFI90NSHERD"",
         ""BUFI90NSHERI"",
         ""CASPI25NMIDD"",
         ""CASPI25NMIDI"",
         ""CHEYI25NCHUGD"",
         ""CHEYI25NCHUGI"",
         ""CHEYI25SCOLD"",
         ""CHEYI25SCOLI"",
         ""CHUGI25NWHED"",
         ""CHUGI25NWHEI"",
         ""CHUGI25SCHEYD"",
         ""CHUGI25SCHEYI"",
         ""DOUGI25NCASPD"",
         ""DOUGI25NCASPI"",
         ""DOUGI25SWHED"",
         ""DOUGI25SWHEI"",
         ""GLENI25ND"",
         ""GLENI25NI"",
         ""GLENI25SD"",
         ""GLENI25SI"",
         ""KAYCI25NBUFD"",
         ""KAYCI25NBUFI"",
         ""KAYCI25SMIDD"",
         ""KAYCI25SMIDI"",
         ""MIDI25NKAYCD"",
         ""MIDI25NKAYCI"",
         ""MIDI25SCASPD"",
         ""MIDI25SCASPI"",
         ""SHERI90ND"",
         ""SHERI90NI"",
         ""SHERI90NMONTD"",
         ""SHERI90NMONTI"",
         ""WHEI25NDOUGD"",
         ""WHEI25NDOUGI"",
        ""WHEI25SCHUGD"",
         ""WHEI25SCHUGI"",
         ""SHERUS87SB""
      ]
   },
    {
        ""id"": ""US-20"",
        ""name"": ""US 20"",
        ""sections"": [
         ""DOUGI25NCASPD"",
         ""DOUGI25NCASPI"",
         ""DOUGI25SWHED"",
         ""DOUGI25SWHEI"",
         ""CASPUS2026WB"",
         ""CASPUS87B"",
         ""LUUS20EB"",
         ""SHOUS20B"",
         ""SHOUS20EB"",
         ""SHOUS20EMB"",
         ""THERUS20WYO789B"",
         ""THERUS20WYO789SB"",
         ""WORUS20WYO789B""
      ]
   },
    {
        ""id"": ""US-26"",
        ""name"": ""US 26"",
        ""sections"": [
         ""DOUGI25NCASPD"",
         ""DOUGI25NCASPI"",
         ""DOUGI25SWHED"",
         ""DOUGI25SWHEI"",
         ""GLENI25ND"",
         ""GLENI25NI"",
         ""GLENI25SD"",
         ""GLENI25SI"",
         ""AFTNUS26NB"",
         ""DUBUS26287EB"",
         ""DUBUS26287WB"",
         ""DUBUS26EB"",
         ""JACK2689191NB"",
         ""JACK2689SB"",
         ""JACKSNAKEB"",
         ""RIVUS26EB"",
         ""RIVUS26WB"",
         ""SHOUS26B"",
         ""TNP2689191NB"",
         ""TNP2689191SMB"",
         ""TNP2689191TB"",
         ""TORUS26EB"",
         ""TORUS26WB"",
         ""TORUS26WLB"",
         ""WHEUS26B""
      ]
   },
    {
        ""id"": ""US-30"",
        ""name"": ""US 30"",
        ""sections"": [
         ""CHEYI80EPBD"",
         ""CHEYI80EPBI"",
         ""CHEYI80WHARD"",
         ""CHEYI80WHARI"",
         ""CHEYI80WLARD"",
         ""CHEYI80WLARI"",
         ""GRAI80ERSD"",
         ""GRAI80ERSI"",
         ""LARI80ECHEYBD"",
         ""LARI80ECHEYBI"",
         ""LARI80ECHEYD"",
         ""LARI80ECHEYI"",
         ""PBI80WCHEYD"",
         ""PBI80WCHEYI"",
         ""PDI80ED"",
         ""PDI80EI"",
         ""PDI80WD"",
         ""PDI80WI"",
         ""RAWI80ELARD"",
         ""RAWI80ELARI"",
         ""RAWI80WRSD"",
         ""RAWI80WRSI"",
         ""RSI80ERAWD"",
         ""RSI80ERAWI"",
         ""RSI80WGRAD"",
         ""RSI80WGRAI"",
         ""WAMI80ED"",
         ""WAMI80EI"",
         ""WAMI80WD"",
         ""WAMI80WI"",
         ""COKEUS30E2B"",
         ""COKEUS30EB"",
         ""COKEW3089NB"",
         ""COKEW89NB"",
         ""GRAUS30WB"",
         ""KEMUS30EB"",
         ""KEMUS30WB"",
         ""LARUS30WB"",
         ""LARUS30WS34B"",
         ""MBUS30B"",
         ""MBUS30EB"",
         ""MBUS30WB""
      ]
   },
    {
        ""id"": ""US-14"",
        ""name"": ""US 14"",
        ""sections"": [
         ""GILI90EMORD"",
         ""GILI90EMORI"",
         ""MORI90WGILD"",
         ""MORI90WGILI"",
         ""SHERI90ND"",
         ""SHERI90NI"",
         ""SUNI90ESDD"",
         ""SUNI90ESDI"",
         ""BASSCB"",
         ""BASUS14EB"",
         ""BASUS14GCB"",
         ""BJUS14EB"",
         ""BJUS14WB"",
         ""BUFUS1416B"",
         ""CODYUS141620CB"",
         ""CODYUS141620CEASTB"",
         ""CODYUS14W2B"",
         ""CODYUS14WB"",
         ""GIL141659NB"",
         ""GILUS1416NB"",
         ""MORWYO14N113NB"",
         ""MORWYO14NB"",
         ""SHERUS14EB"",
         ""SHERUS14WEDB"",
         ""SUNUS14WB""
      ]
   },
    {
        ""id"": ""US-16"",
        ""name"": ""US 16"",
        ""sections"": [
         ""GILI90EMORD"",
         ""GILI90EMORI"",
         ""MORI90WGILD"",
         ""MORI90WGILI"",
         ""BASUS1620B"",
         ""BASUS16NB"",
         ""BUFUS16EB"",
         ""BUFUS16WB"",
         ""MORUS16EB"",
         ""NEWUS16EB"",
         ""NEWUS16WB"",
         ""PRPEB"",
         ""PRPHB"",
         ""PRPWB"",
         ""TSCB"",
         ""TSEB"",
         ""TSUS16EB"",
         ""WORUS1620B""
      ]
   },
    {
        ""id"": ""US-189"",
        ""name"": ""US 189"",
        ""sections"": [
         ""EVANI80ELYMD"",
         ""EVANI80ELYMI"",
         ""EVANI80WUTD"",
         ""EVANI80WUTI"",
         ""EVANUS189NB"",
         ""JACK189191B"",
         ""KEMUS189B"",
         ""KEMUS189SB"",
         ""LABUS189NB"",
         ""LABUS189SB"",
         ""PINE191NDANB"",
         ""PINEUS189SB""
      ]
   },
    {
        ""id"": ""US-287"",
        ""name"": ""US 287"",
        ""sections"": [
         ""RAWI80ELARD"",
         ""RAWI80ELARI"",
         ""LANL287SB"",
         ""LANUS287NB"",
         ""LANUS287SB"",
         ""LARUS287SB"",
         ""LARUS287SUB"",
         ""MGUS287W789NB"",
         ""MGUS287W789NJCB"",
         ""MGUS287W789SB"",
         ""MGUS287W789SLB"",
         ""RAWUS287NB""
      ]
   },
    {
        ""id"": ""US-191"",
        ""name"": ""US 191"",
        ""sections"": [
         ""FARUS191NB"",
         ""FARUS191SB"",
         ""PINEUS191NB"",
         ""PINEUS191SB"",
         ""RSUS191NB"",
         ""RSUS191SB""
      ]
   },
    {
        ""id"": ""US-14-A"",
        ""name"": ""US 14 A"",
        ""sections"": [
         ""BJUS14AB"",
         ""LOVUS14AEB"",
         ""LOVUS14AESCB"",
         ""LOVUS14AWB""
      ]
   },
    {
        ""id"": ""US-18"",
        ""name"": ""US 18"",
        ""sections"": [
         ""DOUG1820EB"",
         ""LUUS1820WB"",
         ""LUUS85NB"",
         ""NEWUS18EB""
      ]
   },
    {
        ""id"": ""US-212"",
        ""name"": ""US 212"",
        ""sections"": [
         ""CODYBEAR2B"",
         ""CODYBEAR3B"",
         ""HULUS212B""
      ]
   },
    {
        ""id"": ""US-85"",
        ""name"": ""US 85"",
        ""sections"": [
         ""CHEYU85NB"",
         ""CHEYU85SB"",
         ""LUUS85SB"",
         ""NEWUS85NB"",
         ""NEWUS85SB"",
         ""TORUS85NB"",
         ""TORUS85S151B"",
         ""TORUS85SB"",
         ""TORUS85STB""
      ]
   },
    {
        ""id"": ""US-14A"",
        ""name"": ""US 14A"",
        ""sections"": [
         ""CODYUS14AEB"",
         ""LOVUS14A310NB""
      ]
   },
    {
        ""id"": ""US-310"",
        ""name"": ""US 310"",
        ""sections"": [
         ""LOVUS310B"",
         ""LOVUS310NB""
      ]
   },
    {
        ""id"": ""US-89"",
        ""name"": ""US 89"",
        ""sections"": [
         ""AFTNUS89NB"",
         ""AFTNUS89SB"",
         ""TNP2689191FB"",
         ""TNP89191287B""
      ]
   },
    {
        ""id"": ""WY-789"",
        ""name"": ""WY 789"",
        ""sections"": [
         ""RAWI80WRSD"",
         ""RAWI80WRSI"",
         ""BASUS14GCB"",
         ""BASUS1620B"",
         ""BASUS16NB"",
         ""LANL287SB"",
         ""LANUS287SB"",
         ""LOVUS310B"",
         ""LOVUS310NB"",
         ""MGUS287W789NB"",
         ""MGUS287W789NJCB"",
         ""MGUS287W789SB"",
         ""MGUS287W789SLB"",
         ""RAWUS287NB"",
         ""RIVUS26EB"",
         ""SHOUS20B"",
         ""SHOUS26B"",
         ""THERUS20WYO789B"",
         ""THERUS20WYO789SB"",
         ""WORUS1620B"",
         ""WORUS20WYO789B"",
         ""BAGW789B"",
         ""RIVWYO789B""
      ]
   },
    {
        ""id"": ""WY-287"",
        ""name"": ""WY 287"",
        ""sections"": [
         ""DUBUS26287EB"",
         ""DUBUS26287WB"",
         ""DUBUS26EB"",
         ""LARUS30WB"",
         ""LARUS30WS34B"",
         ""MBUS30B"",
         ""MBUS30EB"",
         ""MBUS30WB"",
         ""TNP2689191FB"",
         ""TNP2689191TB"",
         ""TNP89191287B""
      ]
   },
    {
        ""id"": ""WY-89"",
        ""name"": ""WY 89"",
        ""sections"": [
         ""COKEUS30EB"",
         ""COKEW3089NB"",
         ""COKEW89NB"",
         ""JACK2689191NB"",
         ""JACK2689SB"",
         ""JACKSNAKEB"",
         ""TNP2689191NB"",
         ""TNP2689191SMB"",
         ""COKEW89SB"",
         ""EVANW89NB""
      ]
   },
    {
        ""id"": ""WY-189"",
        ""name"": ""WY 189"",
        ""sections"": [
         ""JACK2689SB""
      ]
   },
    {
        ""id"": ""WY-191"",
        ""name"": ""WY 191"",
        ""sections"": [
         ""JACK189191B"",
         ""JACK2689191NB"",
         ""JACK2689SB"",
         ""PINE191NDANB"",
         ""TNP2689191FB"",
         ""TNP2689191NB"",
         ""TNP2689191SMB"",
         ""TNP89191287B""
      ]
   },
    {
        ""id"": ""WY-16"",
        ""name"": ""WY 16"",
        ""sections"": [
         ""BASUS14GCB"",
         ""BUFUS1416B"",
         ""CODYUS141620CB"",
         ""CODYUS141620CEASTB"",
         ""CODYUS14W2B"",
         ""CODYUS14WB"",
         ""GIL141659NB"",
         ""GILUS1416NB""
      ]
   },
    {
        ""id"": ""WY-20"",
        ""name"": ""WY 20"",
        ""sections"": [
         ""BASUS14GCB"",
         ""BASUS1620B"",
         ""BASUS16NB"",
         ""CODYUS141620CB"",
         ""CODYUS141620CEASTB"",
         ""CODYUS14W2B"",
         ""CODYUS14WB"",
         ""DOUG1820EB"",
         ""LUUS1820WB"",
         ""WORUS1620B""
      ]
   },
    {
        ""id"": ""WY-26"",
        ""name"": ""WY 26"",
        ""sections"": [
         ""CASPUS2026WB"",
         ""CASPUS87B"",
         ""SHOUS20EB"",
         ""SHOUS20EMB""
      ]
   },
    {
        ""id"": ""WY-87"",
        ""name"": ""WY 87"",
        ""sections"": [
         ""CASPUS87B""
      ]
   },
    {
        ""id"": ""WY-85"",
        ""name"": ""WY 85"",
        ""sections"": [
         ""LUUS85NB"",
         ""TORUS26WB""
      ]
   },
    {
        ""id"": ""WY-310"",
        ""name"": ""WY 310"",
        ""sections"": [
         ""BASUS14GCB"",
         ""LOVUS14A310NB""
      ]
   },
    {
        ""id"": ""WY-59"",
        ""name"": ""WY 59"",
        ""sections"": [
         ""GIL141659NB"",
         ""DOUGW59NB"",
         ""GILWYO59NB"",
         ""GILWYO59SB"",
         ""RJWYO59B"",
         ""RJWYO59NB"",
         ""RJWYO59SB""
      ]
   },
    {
        ""id"": ""WY-70"",
        ""name"": ""WY 70"",
        ""sections"": [
         ""BAG70BMRSEAB"",
         ""BAGW70B"",
         ""BAGW70EB"",
         ""SARW70BMRB"",
         ""SARW70BMRSEAB""
      ]
   },
    {
        ""id"": ""WY-230"",
        ""name"": ""WY 230"",
        ""sections"": [
         ""LARW230WWLB"",
         ""LARWLW230WCOB"",
         ""SARW130230SB"",
         ""SARW230ERIVB""
      ]
   },
    {
        ""id"": ""WY-192"",
        ""name"": ""WY 192"",
        ""sections"": [
         ""KAYCW192B"",
         ""MIDW192B""
      ]
   },
    {
        ""id"": ""WY-77"",
        ""name"": ""WY 77"",
        ""sections"": [
         ""SBW77LNB"",
         ""SBW77LSB"",
         ""SBW77LSCB""
      ]
   },
    {
        ""id"": ""WY-387"",
        ""name"": ""WY 387"",
        ""sections"": [
         ""MIDW387B"",
         ""RJWYO387B"",
         ""RJWYO387WB""
      ]
   },
    {
        ""id"": ""WY-220"",
        ""name"": ""WY 220"",
        ""sections"": [
         ""CASPW220SAB"",
         ""CASPW220SB"",
         ""CASPW220SCCB"",
         ""MGW220NB""
      ]
   },
    {
        ""id"": ""WY-13"",
        ""name"": ""WY 13"",
        ""sections"": [
         ""ARLW13MCFRB""
      ]
   },
    {
        ""id"": ""WY-28"",
        ""name"": ""WY 28"",
        ""sections"": [
         ""FARWYO28EB"",
         ""FARWYO28WB"",
         ""SPWYO28B"",
         ""SPWYO28LANB"",
         ""SPWYO28WB""
      ]
   },
    {
        ""id"": ""WY-450"",
        ""name"": ""WY 450"",
        ""sections"": [
         ""NEWWYO450WB"",
         ""RJWYO450E2B"",
         ""RJWYO450EB""
      ]
   },
    {
        ""id"": ""WY-338"",
        ""name"": ""WY 338"",
        ""sections"": [
         ""SHERWYO338NB""
      ]
   },
    {
        ""id"": ""WY-233"",
        ""name"": ""WY 233"",
        ""sections"": [
         ""KEMWYO233B""
      ]
   },
    {
        ""id"": ""WY-414"",
        ""name"": ""WY 414"",
        ""sections"": [
         ""LYMW414SB""
      ]
   },
    {
        ""id"": ""WY-210"",
        ""name"": ""WY 210"",
        ""sections"": [
         ""CHEYW210WLOWERB"",
         ""CHEYW210WUPPERB"",
         ""LARW210EB""
      ]
   },
    {
        ""id"": ""WY-150"",
        ""name"": ""WY 150"",
        ""sections"": [
         ""EVANW150SB""
      ]
   },
    {
        ""id"": ""WY-134"",
        ""name"": ""WY 134"",
        ""sections"": [
         ""SHO134B""
      ]
   },
    {
        ""id"": ""WY-116"",
        ""name"": ""WY 116"",
        ""sections"": [
         ""NEWWYO116B"",
         ""SUNWYO116SB""
      ]
   },
    {
        ""id"": ""WY-270"",
        ""name"": ""WY 270"",
        ""sections"": [
         ""LUW270GB"",
         ""LUW270NB"",
         ""WHEW270B""
      ]
   },
    {
        ""id"": ""WY-130"",
        ""name"": ""WY 130"",
        ""sections"": [
         ""LARW130SRB"",
         ""LARW130SRGGB"",
         ""LARW130WCENB"",
         ""SARE130B"",
         ""SARE130SRGGB"",
         ""SARE130UB"",
         ""SARW130B""
      ]
   },
    {
        ""id"": ""WY-374"",
        ""name"": ""WY 374"",
        ""sections"": [
         ""GRAW374EB"",
         ""GRAW374WB"",
         ""RSW374WB""
      ]
   },
    {
        ""id"": ""WY-343"",
        ""name"": ""WY 343"",
        ""sections"": [
         ""SHERWYO343B""
      ]
   },
    {
        ""id"": ""WY-72"",
        ""name"": ""WY 72"",
        ""sections"": [
         ""EMW72EMHANB""
      ]
   },
    {
        ""id"": ""WY-71"",
        ""name"": ""WY 71"",
        ""sections"": [
         ""RAW71B""
      ]
   },
    {
        ""id"": ""WY-296"",
        ""name"": ""WY 296"",
        ""sections"": [
         ""CODYWYO296NB""
      ]
   },
    {
        ""id"": ""WY-258"",
        ""name"": ""WY 258"",
        ""sections"": [
         ""CASPW258B""
      ]
   },
    {
        ""id"": ""WY-240"",
        ""name"": ""WY 240"",
        ""sections"": [
         ""KEMWYO240B""
      ]
   },
    {
        ""id"": ""WY-239"",
        ""name"": ""WY 239"",
        ""sections"": [
         ""AFTNWYO239B""
      ]
   },
    {
        ""id"": ""WY-487"",
        ""name"": ""WY 487"",
        ""sections"": [
         ""MBW487SBB"",
         ""SBW487NB"",
         ""SBW487SB""
      ]
   },
    {
        ""id"": ""WY-336"",
        ""name"": ""WY 336"",
        ""sections"": [
         ""SHERWYO336EB""
      ]
   },
    {
        ""id"": ""WY-194"",
        ""name"": ""WY 194"",
        ""sections"": [
         ""SHERWYO194B""
      ]
   },
    {
        ""id"": ""WY-412"",
        ""name"": ""WY 412"",
        ""sections"": [
         ""LYMW412NB""
      ]
   },
    {
        ""id"": ""WY-372"",
        ""name"": ""WY 372"",
        ""sections"": [
         ""GRAW372NB"",
         ""LABWYO372SB""
      ]
   },
    {
        ""id"": ""WY-331"",
        ""name"": ""WY 331"",
        ""sections"": [
         ""SHERWYO331WB""
      ]
   },
    {
        ""id"": ""WY-50"",
        ""name"": ""WY 50"",
        ""sections"": [
         ""GILWYO50SB"",
         ""GILWYO50SCARDB""
      ]
   },
    {
        ""id"": ""WY-351"",
        ""name"": ""WY 351"",
        ""sections"": [
         ""PINEWYO351B""
      ]
   },
    {
        ""id"": ""WY-34"",
        ""name"": ""WY 34"",
        ""sections"": [
         ""LARW34NB"",
         ""WHEW34WB""
      ]
   },
    {
        ""id"": ""WY-340"",
        ""name"": ""WY 340"",
        ""sections"": [
         ""SHERWYO340B""
      ]
   },
    {
        ""id"": ""WY-136"",
        ""name"": ""WY 136"",
        ""sections"": [
         ""RIVWYO136B""
      ]
   },
    {
        ""id"": ""WY-120"",
        ""name"": ""WY 120"",
        ""sections"": [
         ""CODYWYO120NB"",
         ""MEEW120B"",
         ""MEEW120CB"",
         ""THERWYO120B""
      ]
   },
    {
        ""id"": ""WY-335"",
        ""name"": ""WY 335"",
        ""sections"": [
         ""SHERWYO335SB""
      ]
   },
    {
        ""id"": ""WY-193"",
        ""name"": ""WY 193"",
        ""sections"": [
         ""SHERSTORYB""
      ]
   },
    {
        ""id"": ""WY-216"",
        ""name"": ""WY 216"",
        ""sections"": [
         ""PBWYO216US85B""
      ]
   },
    {
        ""id"": ""WY-345"",
        ""name"": ""WY 345"",
        ""sections"": [
         ""SHERW345ACMEB"",
         ""SHERW345MONTB""
      ]
   },
    {
        ""id"": ""WY-11"",
        ""name"": ""WY 11"",
        ""sections"": [
         ""LARW11ALRB""
      ]
   },
    {
        ""id"": ""WY-114"",
        ""name"": ""WY 114"",
        ""sections"": [
         ""LOVW114B""
      ]
   },
    {
        ""id"": ""WY-371"",
        ""name"": ""WY 371"",
        ""sections"": [
         ""RSW371B""
      ]
   },
    {
        ""id"": ""WY-390"",
        ""name"": ""WY 390"",
        ""sections"": [
         ""JACKW390B""
      ]
   },
    {
        ""id"": ""WY-232"",
        ""name"": ""WY 232"",
        ""sections"": [
         ""COKEW232B""
      ]
   },
    {
        ""id"": ""WY-259"",
        ""name"": ""WY 259"",
        ""sections"": [
         ""MIDW259B""
      ]
   },
    {
        ""id"": ""WY-215"",
        ""name"": ""WY 215"",
        ""sections"": [
         ""PBWYO215ALBB""
      ]
   },
    {
        ""id"": ""WY-212"",
        ""name"": ""WY 212"",
        ""sections"": [
         ""CHEYW212CLDB"",
         ""CHEYW212FMRB""
      ]
   },
    {
        ""id"": ""WY-135"",
        ""name"": ""WY 135"",
        ""sections"": [
         ""RIVWYO135B""
      ]
   },
    {
        ""id"": ""WY-214"",
        ""name"": ""WY 214"",
        ""sections"": [
         ""PBWYO214I80CARPB""
      ]
   },
    {
        ""id"": ""WY-211"",
        ""name"": ""WY 211"",
        ""sections"": [
         ""CHEYW211HCRB""
      ]
   },
    {
        ""id"": ""WY-196"",
        ""name"": ""WY 196"",
        ""sections"": [
         ""BUFWYO196SB"",
         ""KAYCW196NB"",
         ""KAYCW196SB""
      ]
   },
    {
        ""id"": ""WY-22"",
        ""name"": ""WY 22"",
        ""sections"": [
         ""JACKW22B"",
         ""JACKW22JWB""
      ]
   },
    {
        ""id"": ""WY-95"",
        ""name"": ""WY 95"",
        ""sections"": [
         ""DOUGW95B""
      ]
   },
    {
        ""id"": ""WY-113"",
        ""name"": ""WY 113"",
        ""sections"": [
         ""MORWYO113B""
      ]
   },
    {
        ""id"": ""WY-112"",
        ""name"": ""WY 112"",
        ""sections"": [
         ""HULWYO112NB""
      ]
   },
    {
        ""id"": ""WY-133"",
        ""name"": ""WY 133"",
        ""sections"": [
         ""SHO134133B""
      ]
   },
    {
        ""id"": ""WY-213"",
        ""name"": ""WY 213"",
        ""sections"": [
         ""PBWYO213I80BURNB""
      ]
   },
    {
        ""id"": ""WY-251"",
        ""name"": ""WY 251"",
        ""sections"": [
         ""CASPW251B""
      ]
   },
    {
        ""id"": ""WY-222"",
        ""name"": ""WY 222"",
        ""sections"": [
         ""CHEYW222FTAB""
      ]
   },
    {
        ""id"": ""WY-431"",
        ""name"": ""WY 431"",
        ""sections"": [
         ""MEEW431B""
      ]
   },
    {
        ""id"": ""WY-24"",
        ""name"": ""WY 24"",
        ""sections"": [
         ""HULWYO24EB"",
         ""HULWYO24SB""
      ]
   },
    {
        ""id"": ""WY-93"",
        ""name"": ""WY 93"",
        ""sections"": [
         ""DOUGW93B""
      ]
   },
    {
        ""id"": ""WY-410"",
        ""name"": ""WY 410"",
        ""sections"": [
         ""LYMW410SB""
      ]
   },
    {
        ""id"": ""WY-313"",
        ""name"": ""WY 313"",
        ""sections"": [
         ""TORW313US85B""
      ]
   },
    {
        ""id"": ""WY-131"",
        ""name"": ""WY 131"",
        ""sections"": [
         ""LANWYO131B""
      ]
   },
    {
        ""id"": ""WY-225"",
        ""name"": ""WY 225"",
        ""sections"": [
         ""CHEYW225OTTB""
      ]
   },
    {
        ""id"": ""WY-321"",
        ""name"": ""WY 321"",
        ""sections"": [
         ""CHUGW321B""
      ]
   },
    {
        ""id"": ""WY-585"",
        ""name"": ""WY 585"",
        ""sections"": [
         ""SUNWYO585SB""
      ]
   },
    {
        ""id"": ""WY-51"",
        ""name"": ""WY 51"",
        ""sections"": [
         ""GILWYO51EB"",
         ""MORWYO51WB""
      ]
   },
    {
        ""id"": ""WY-430"",
        ""name"": ""WY 430"",
        ""sections"": [
         ""RSW430SB""
      ]
   },
    {
        ""id"": ""WY-236"",
        ""name"": ""WY 236"",
        ""sections"": [
         ""AFTNWYO236B""
      ]
   },
    {
        ""id"": ""WY-235"",
        ""name"": ""WY 235"",
        ""sections"": [
         ""LABWYO235CRB""
      ]
   },
    {
        ""id"": ""WY-530"",
        ""name"": ""WY 530"",
        ""sections"": [
         ""RSW530SB""
      ]
   },
    {
        ""id"": ""WY-111"",
        ""name"": ""WY 111"",
        ""sections"": [
         ""SUNWYO111B""
      ]
   },
    {
        ""id"": ""WY-12"",
        ""name"": ""WY 12"",
        ""sections"": [
         ""LARW12HLRB""
      ]
   },
    {
        ""id"": ""WY-237"",
        ""name"": ""WY 237"",
        ""sections"": [
         ""AFTNWYO237B""
      ]
   },
    {
        ""id"": ""WY-411"",
        ""name"": ""WY 411"",
        ""sections"": [
         ""LYMW411SB""
      ]
   },
    {
        ""id"": ""WY-352"",
        ""name"": ""WY 352"",
        ""sections"": [
         ""PINEWYO352B""
      ]
   },
    {
        ""id"": ""WY-353"",
        ""name"": ""WY 353"",
        ""sections"": [
         ""PINEWYO353B""
      ]
   },
    {
        ""id"": ""WY-238"",
        ""name"": ""WY 238"",
        ""sections"": [
         ""AFTNWYO238B""
      ]
   },
    {
        ""id"": ""Chugwater-Service-Road"",
        ""name"": ""Chugwater Service Road"",
        ""sections"": [
         ""CHUGSRB""
      ]
   },
    {
        ""id"": ""Cheyenne-Service-Road"",
        ""name"": ""Cheyenne Service Road"",
        ""sections"": [
         ""CHEYFRDB""
      ]
   }
]

");

        /// <summary>
        /// Each town has a name, a list of section codes and a lat/lng point. GetNearestTownSync
        /// and GetNearestTown rank these entries by distance from a position. GetTownSections and
        /// GetTownConditions use a town's point as the centre of a 10-mile search. Cheyenne's
        /// point, 41.1399814, -104.8202462, is the same pair used as the fallback location when
        /// none is stored or a fix fails.
        /// </summary>
        public static IEnumerable<Town> Towns = JsonConvert.DeserializeObject<IEnumerable<Town>>(@"
[
    {
        ""name"": ""Afton"",
        ""sections"": [
            ""AFTNUS26NB"",
            ""AFTNUS89SB"",
            ""AFTNUS89NB"",
            ""AFTNWYO236B"",
            ""AFTNWYO237B"",
            ""AFTNWYO238B"",
            ""AFTNWYO239B""
        ],
        ""lat"": 42.7249282,
        ""lng"": -110.9318687
    },
    {
        ""name"": ""Arlington"",
        ""sections"": [
            ""ARLI80WD"", ""ARLI80WI"",
            ""ARLI80ED"", ""ARLI80EI"",
            ""ARLW13MCFRB""
        ],
        ""lat"": 41.5946899,
        ""lng"": -106.2083459
    },
    {
        ""name"": ""Baggs"",
        ""sections"": [
            ""BAGW70EB"",
            ""BAGW70B"",
            ""BAG70BMRSEAB"",
            ""BAGW789B""
        ],
        ""lat"": 41.0357978,
        ""lng"": -107.6575694
    },
    {
        ""name"": ""Basin"",
        ""sections"": [
            ""BASUS14EB"",
            ""BASSCB"",
            ""CODYUS141620CEASTB"",
            ""BASUS14GCB"",
            ""BASUS16NB"",
            ""BASUS1620B""
        ],
        ""lat"": 44.3799574,
        ""lng"": -108.0389895
    },
    {
        ""name"": ""Buffalo"",
        ""sections"": [
            ""BUFI25SKAYCD"",
            ""BUFI25SKAYCI"",
            ""BUFI90EGILI"",
            ""BUFI90EGILD"",
            ""BUFI90NSHERD"",
            ""BUFI90NSHERI"",
            ""BUFUS1416B"",
            ""BUFUS16EB"",
            ""BUFUS16WB"",
            ""BUFWYO196SB""
        ],
        ""lat"": 44.3483072,
        ""lng"": -106.6989375
    },
    {
        ""name"": ""Burgess Junction"",
        ""sections"": [
            ""BJUS14WB"",
            ""BJUS14EB"",
            ""BJUS14AB""
        ],
        ""lat"": 44.7699635,
        ""lng"": -107.5198092
    },
    {
        ""name"": ""Casper"",
        ""sections"": [
            ""CASPI25SDOUGI"",
            ""CASPI25SDOUGD"",
            ""CASPUS87B"",
            ""CASPI25NMIDI"",
            ""CASPI25NMIDD"",
            ""CASPUS2026WB"",
            ""CASPI25SDOUGI"",
            ""CASPI25SDOUGD"",
            ""CASPUS87B"",
            ""CASPW220SAB"",
            ""CASPW220SCCB"",
            ""CASPW220SB"",
            ""CASPW251B"",
            ""CASPW258B""
        ],
        ""lat"": 42.866632,
        ""lng"": -106.313081
    },
    {
        ""name"": ""Cheyenne"",

        ""sections"": [

            ""CHEYI25SCOLD"",
            ""CHEYI25SCOLI"",
            ""CHEYI25NCHUGD"",
            ""CHEYI25NCHUGI"",
            ""CHEYI80WHARI"",
            ""CHEYI80WHARD"",
            ""CHEYI80WLARI"",
            ""CHEYI80WLARD"",
            ""CHEYI80EPBI"",
            ""CHEYI80EPBD"",
            ""CHEYU85SB"",
            ""CHEYU85NB"",
            ""CHEYW210WLOWERB"",
            ""CHEYW210WUPPERB"",
            ""CHEYW211HCRB"",
            ""CHEYW212CLDB"",
            ""CHEYW212FMRB"",
            ""CHEYW222FTAB"",
            ""CHEYW225OTTB"",
              
        ],
        ""lat"": 41.1399814,
        ""lng"": -104.8202462
    },
    {
        ""name"": ""Chugwater"",
        ""sections"": [

            ""CHUGI25SCHEYI"",
            ""CHUGI25SCHEYD"",
            ""CHUGI25NWHED"",
            ""CHUGI25NWHEI"",
            ""TORW313US85B"",
            ""CHUGW321B"",
            ""CHUGSRB""
        ],
        ""lat"": 41.7566391,
        ""lng"": -104.8216351
    },
    {
        ""name"": ""Cody"",
        ""sections"": [
            ""CODYUS14WB"",
            ""CODYUS14W2B"",
            ""CODYUS141620CB"",
            ""CODYUS14AEB"",
            ""CODYBEAR2B"",

            ""CODYWYO120NB"",
            ""CODYWYO296NB""
        ],
        ""lat"": 44.52634219999999,
        ""lng"": -109.0565308
    },
    {
        ""name"": ""Cokeville"",
        ""sections"": [
            ""COKEUS30E2B"",
            ""COKEW89NB"",
            ""COKEW3089NB"",
            ""COKEUS30EB"",
            ""COKEW232B"",
            ""COKEW89SB""
        ],
        ""lat"": 42.0824368,
        ""lng"": -110.9551867
    },
    {
        ""name"": ""Douglas"",
        ""sections"": [
            ""DOUGI25SWHEI"",
            ""DOUGI25SWHED"",
            ""DOUGI25NCASPD"",
            ""DOUGI25NCASPI"",
            ""DOUG1820EB"",
            ""DOUGW59NB"",
            ""DOUGW93B"",
            ""DOUGW95B""
        ],
        ""lat"": 42.7596897,
        ""lng"": -105.3822069
    },
    {
        ""name"": ""Dubois"",
        ""sections"": [
            ""DUBUS26287WB"",
            ""DUBUS26287EB"",
            ""DUBUS26EB""
        ],
        ""lat"": 43.533565,
        ""lng"": -109.6304335
    },
    {
        ""name"": ""Elk Mountain"",
        ""sections"": [
            ""EMI80WD"",
            ""EMI80WI"",
            ""EMI80EI"",
            ""EMI80ED"",
            ""EMW72EMHANB""
        ],
        ""lat"": 41.686389,
        ""lng"": -106.414444
    },
    {
        ""name"": ""Evanston"",
        ""sections"": [
            ""EVANI80ELYM2D"",
            ""EVANI80ELYM2I"",
            ""EVANI80WUTI"",
            ""EVANI80WUTD"",
            ""EVANW150SB"",
            ""EVANW89NB"",
            ""EVANI80ELYMI"",
            ""EVANI80ELYMD"",
            ""EVANUS189NB"",
            ""EVANI80WUTI"",
            ""EVANI80WUTD"",
            ""EVANW150SB"",
            ""EVANW89NB"",
            ""EVANI80WUTI"",
            ""EVANI80WUTD"",
            ""EVANW150SB"",
            ""EVANW89NB""
        ],
        ""lat"": 41.2682794,
        ""lng"": -110.9632373
    },
    {
        ""name"": ""Farson"",
        ""sections"": [
            ""FARUS191SB"",
            ""FARUS191NB"",
            ""FARWYO28WB"",
            ""FARWYO28EB""
        ],
        ""lat"": 42.1120397,
        ""lng"": -109.4427035
    },
    {
        ""name"": ""Gillette"",
        ""sections"": [
            ""GILI90WBUFD"",
            ""GILI90WBUFI"",
            ""GILI90EMORI"",
            ""GILI90EMORD"",
            ""GILWYO51EB"",
            ""GILUS1416NB"",
            ""GIL141659NB"",
            ""GILWYO50SB"",
            ""GILWYO50SCARDB"",
            ""GILI90EMORI"",
            ""GILI90EMORD"",
            ""GILWYO51EB"",
            ""GILWYO59SB"",
            ""GILWYO59NB""
        ],
        ""lat"": 44.2910915,
        ""lng"": -105.5022205
    },
    {
        ""name"": ""Glendo"",
        ""sections"": [
            ""GLENI25SI"",
            ""GLENI25SD"",
            ""GLENI25NI"",
            ""GLENI25ND""
        ],
        ""lat"": 42.5027467,
        ""lng"": -105.0260832
    },
    {
        ""name"": ""Granger"",
        ""sections"": [
            ""GRAI80WLYMD"",
            ""GRAI80WLYMI"",
            ""GRAI80ERSI"",
            ""GRAI80ERSD"",
            ""GRAUS30WB"",
            ""GRAW372NB"",
            ""GRAW374WB"",
            ""GRAW374EB""
        ],
        ""lat"": 41.5935669,
        ""lng"": -109.9687582
    },
    {
        ""name"": ""Hulett"",
        ""sections"": [
            ""HULUS212B"",
            ""HULWYO112NB"",
            ""HULWYO24SB"",
            ""HULWYO24EB""
        ],
        ""lat"": 44.6827619,
        ""lng"": -104.6016274
    },
    {
        ""name"": ""Jackson"",
        ""sections"": [
            ""JACK189191B"",
            ""TNP2689191TB"",
            ""JACKSNAKEB"",
            ""JACK2689SB"",
            ""JACK2689191NB"",
            ""TNP2689191NB"",
            ""TNP2689191SMB"",
            ""TNP2689191FB"",
            ""TNP89191287B"",
            ""JACKW22JWB"",
            ""JACKW22B"",
            ""JACKW390B""
        ],
        ""lat"": 43.4799291,
        ""lng"": -110.7624282
    },
    {
        ""name"": ""Kaycee"",
        ""sections"": [
            ""KAYCI25SMIDD"",
            ""KAYCI25SMIDI"",
            ""KAYCI25NBUFI"",
            ""KAYCI25NBUFD"",
            ""KAYCW192B"",
            ""KAYCW196SB"",
            ""KAYCW196NB""
        ],
        ""lat"": 43.7102499,
        ""lng"": -106.6389338
    },
    {
        ""name"": ""Kemmerer"",
        ""sections"": [
            ""KEMUS189SB"",
            ""KEMUS189B"",
            ""KEMUS30WB"",
            ""KEMUS30EB"",
            ""KEMWYO233B"",
            ""KEMWYO240B""
        ],
        ""lat"": 41.792447,
        ""lng"": -110.5376692
    },
    {
        ""name"": ""La Barge"",
        ""sections"": [
            ""LABUS189SB"",
            ""LABUS189NB"",
            ""LABWYO235CRB"",
            ""LABWYO372SB""
        ],
        ""lat"": 42.2618865,
        ""lng"": -110.1946046
    },
    {
        ""name"": ""Lander"",
        ""sections"": [
            ""LANUS287NB"",
            ""LANUS287SB"",
            ""LANL287SB"",
            ""LANWYO131B"",
            ""RIVWYO789B""
        ],
        ""lat"": 42.833014,
        ""lng"": -108.7306725
    },
    {
        ""name"": ""Laramie"",
        ""sections"": [
            ""LARI80WRAWD"",
            ""LARI80WRAWI"",
            ""LARI80ECHEYD"",
            ""LARI80ECHEYI"",
            ""LARI80ECHEYBD"",
            ""LARI80ECHEYBI"",
            ""LARUS287SUB"",
            ""LARUS287SB"",
            ""LARUS30WB"",
            ""LARUS30WS34B"",
            ""LARW11ALRB"",
            ""LARW12HLRB"",
            ""LARW130SRB"",
            ""LARW130WCENB"",
            ""LARW210EB"",
            ""LARWLW230WCOB"",
            ""LARW230WWLB"",
            ""LARW34NB""
        ],
        ""lat"": 41.3113669,
        ""lng"": -105.5911007
    },
    {
        ""name"": ""Lovell"",
        ""sections"": [
            ""LOVUS14AWB"",
            ""LOVUS14AEB"",
            ""LOVUS14A310NB"",
            ""LOVUS310B"",
            ""LOVUS310NB"",
            ""LOVW114B""
        ],
        ""lat"": 44.8374532,
        ""lng"": -108.3895614
    },
    {
        ""name"": ""Lusk"",
        ""sections"": [
            ""LUUS1820WB"",
            ""LUUS85NB"",
            ""LUUS20EB"",
            ""LUUS85SB"",
            ""LUW270GB"",
            ""LUW270NB""
        ],
        ""lat"": 42.7624668,
        ""lng"": -104.4521747
    },
    {
        ""name"": ""Lyman"",
        ""sections"": [
            ""LYMI80WEVANI"",
            ""LYMI80WEVAND"",
            ""LYMI80EGRAI"",
            ""LYMI80EGRAD"",
            ""LYMW410SB"",
            ""LYMW411SB"",
            ""LYMW412NB"",
            ""LYMW414SB""
        ],
        ""lat"": 41.327451,
        ""lng"": -110.2929325
    },
    {
        ""name"": ""Medicine Bow"",
        ""sections"": [
            ""MBUS30B"",
            ""MBUS30WB"",
            ""MBUS30EB"",
            ""MBW487SBB""
        ],
        ""lat"": 41.8955212,
        ""lng"": -106.2047385
    },
    {
        ""name"": ""Meeteetse"",
        ""sections"": [
            ""MEEW120B"",
            ""MEEW120CB"",
            ""MEEW431B""
        ],
        ""lat"": 44.1571766,
        ""lng"": -108.8715193
    },
    {
        ""name"": ""Midwest"",
        ""sections"": [
            ""MIDI25SCASPD"",
            ""MIDI25SCASPI"",
            ""MIDI25NKAYCI"",
            ""MIDI25NKAYCD"",
            ""MIDW192B"",
            ""MIDW259B"",
            ""MIDW387B""
        ],
        ""lat"": 43.41136040000001,
        ""lng"": -106.2800242
    },
    {
        ""name"": ""Moorcroft"",
        ""sections"": [
            ""MORI90ESUNI"",
            ""MORI90ESUND"",
            ""MORI90WGILI"",
            ""MORI90WGILD"",
            ""MORWYO51WB"",
            ""MORWYO14NB"",
            ""MORWYO14N113NB"",
            ""MORUS16EB"",
            ""MORWYO113B"",
            ""MORI90WGILI"",
            ""MORI90WGILD"",
            ""MORWYO51WB""
        ],
        ""lat"": 44.2633149,
        ""lng"": -104.9502538
    },
    {
        ""name"": ""Muddy Gap"",
        ""sections"": [
            ""MGUS287W789SLB"",
            ""MGUS287W789SB"",
            ""MGUS287W789NB"",
            ""MGUS287W789NJCB"",
            ""MGW220NB""
        ],
        ""lat"": 42.3516238,
        ""lng"": -107.4572885
    },
    {
        ""name"": ""Newcastle"",
        ""sections"": [
            ""NEWUS16WB"",
            ""NEWUS16EB"",
            ""NEWUS16EB"",
            ""NEWUS85NB"",
            ""NEWUS18EB"",
            ""NEWUS85SB"",
            ""NEWUS16EB"",
            ""NEWUS16EB"",
            ""NEWUS85NB"",
            ""NEWWYO116B"",
            ""NEWWYO450WB""
        ],
        ""lat"": 43.8547003,
        ""lng"": -104.2049408
    },
    {
        ""name"": ""Patrick Draw"",
        ""sections"": [
            ""PDI80WI"",
            ""PDI80WD"",
            ""PDI80EI"",
            ""PDI80ED""
        ],
        ""lat"": 41.4604477,
        ""lng"": -108.6799402
    },
    {
        ""name"": ""Pine Bluffs"",
        ""sections"": [
            ""PBI80ENEBD"",
            ""PBI80ENEBI"",
            ""PBI80WCHEYI"",
            ""PBI80WCHEYD"",
            ""PBWYO213I80BURNB"",
            ""PBWYO214I80CARPB"",
            ""PBWYO215ALBB"",
            ""PBWYO216US85B""
        ],
        ""lat"": 41.1819261,
        ""lng"": -104.0691174
    },
    {
        ""name"": ""Pinedale"",
        ""sections"": [
            ""PINEUS189SB"",
            ""PINE191NDANB"",
            ""PINEUS191SB"",
            ""PINEUS191NB"",
            ""PINEWYO351B"",
            ""PINEWYO352B"",
            ""PINEWYO353B""
        ],
        ""lat"": 42.866111,
        ""lng"": -109.864722
    },
    {
        ""name"": ""Powder River Pass"",
        ""sections"": [
            ""PRPWB"",
            ""PRPHB"",
            ""PRPEB""
        ],
        ""lat"": 44.1496876,
        ""lng"": -107.0795059
    },
    {
        ""name"": ""Rawlins"",
        ""sections"": [
            ""RAWI80WRSI"",
            ""RAWI80WRSD"",
            ""RAWI80ELARD"",
            ""RAWI80ELARI"",
            ""RAWUS287NB"",
            ""RAW71B""
        ],
        ""lat"": 41.7910697,
        ""lng"": -107.2386627
    },
    {
        ""name"": ""Reno Junction"",
        ""sections"": [
            ""RJWYO387WB"",
            ""RJWYO387B"",
            ""RJWYO450EB"",
            ""RJWYO450E2B"",
            ""RJWYO59SB"",
            ""RJWYO59B"",
            ""RJWYO59NB""
        ],
        ""lat"": 43.8455,
        ""lng"": -105.5236
    },
    {
        ""name"": ""Riverton"",
        ""sections"": [
            ""RIVUS26WB"",
            ""RIVUS26EB"",
            ""RIVWYO135B"",
            ""RIVWYO135B"",
            ""RIVWYO136B""
        ],
        ""lat"": 43.0249592,
        ""lng"": -108.3801036
    },
    {
        ""name"": ""Rock Springs"",
        ""sections"": [
            ""RSI80WGRAD"",
            ""RSI80WGRAI"",
            ""RSI80ERAWI"",
            ""RSI80ERAWD"",
            ""RSI80ERAWD"",
            ""RSI80ERAWI"",
            ""RSUS191SB"",
            ""RSUS191SB"",
            ""RSUS191NB"",
            ""RSW371B"",
            ""RSW374WB"",
            ""RSW430SB"",
            ""RSW530SB""
        ],
        ""lat"": 41.58746439999999,
        ""lng"": -109.2029043
    },
    {
        ""name"": ""Saratoga"",
        ""sections"": [
            ""SARW130B"",
            ""SARE130B"",
            ""SARE130UB"",
            ""SARE130SRGGB"",
            ""SARW130230SB"",
            ""SARW230ERIVB"",
            ""SARW70BMRB""
        ],
        ""lat"": 41.4549621,
        ""lng"": -106.8064263
    },
    {
        ""name"": ""Sheridan"",
        ""sections"": [
            ""SHERI90SBUFI"",
            ""SHERI90SBUFD"",
            ""SHERI90ND"",
            ""SHERI90NI"",
            ""SHERI90NMONTI"",
            ""SHERI90NMONTD"",
            ""SHERW345MONTB"",
            ""SHERUS14WEDB"",
            ""SHERUS14EB"",
            ""SHERUS87SB"",
            ""SHERSTORYB"",
            ""SHERWYO194B"",
            ""SHERWYO331WB"",
            ""SHERWYO335SB"",
            ""SHERWYO336EB"",
            ""SHERWYO338NB"",
            ""SHERWYO340B"",
            ""SHERWYO343B"",
            ""SHERI90NMONTI"",
            ""SHERI90NMONTD"",
            ""SHERW345MONTB"",
            ""SHERW345ACMEB""
        ],
        ""lat"": 44.7971939,
        ""lng"": -106.9561791
    },
    {
        ""name"": ""Shirley Basin"",
        ""sections"": [
            ""SBW487SB"",
            ""SBW487NB"",
            ""SBW77LSB"",
            ""SBW77LSCB"",
            ""SBW77LNB""
        ],
        ""lat"": 42.3618616,
        ""lng"": -106.2055489
    },
    {
        ""name"": ""Shoshoni"",
        ""sections"": [
            ""SHOUS20B"",
            ""SHOUS20EB"",
            ""SHOUS20EMB"",
            ""SHOUS26B"",
            ""SHO134133B"",
            ""SHO134B""
        ],
        ""lat"": 43.2357915,
        ""lng"": -108.1103719
    },
    {
        ""name"": ""South Pass"",
        ""sections"": [
            ""SPWYO28WB"",
            ""SPWYO28B"",
            ""SPWYO28LANB""
        ],
        ""lat"": 42.4683,
        ""lng"": -108.8013
    },
    {
        ""name"": ""Sundance"",
        ""sections"": [
            ""SUNI90WMORD"",
            ""SUNI90WMORI"",
            ""SUNI90ESDD"",
            ""SUNI90ESDI"",
            ""SUNUS14WB"",
            ""SUNWYO111B"",
            ""SUNWYO116SB"",
            ""SUNWYO585SB""
        ],
        ""lat"": 44.4063746,
        ""lng"": -104.3757816
    },
    {
        ""name"": ""Ten Sleep"",
        ""sections"": [
            ""TSUS16EB"",
            ""TSEB"",
            ""TSCB""
        ],
        ""lat"": 44.0341262,
        ""lng"": -107.4511871
    },
    {
        ""name"": ""Thermopolis"",
        ""sections"": [
            ""THERUS20WYO789B"",
            ""THERUS20WYO789SB"",
            ""THERWYO120B""
        ],
        ""lat"": 43.6460672,
        ""lng"": -108.2120432
    },
    {
        ""name"": ""Torrington"",
        ""sections"": [
            ""TORUS26WLB"",
            ""TORUS26EB"",
            ""TORUS26WB"",
            ""TORUS85S151B"",
            ""TORUS85SB"",
            ""TORUS85STB"",
            ""TORUS85NB""
        ],
        ""lat"": 42.0624646,
        ""lng"": -104.1843942
    },
    {
        ""name"": ""Wamsutter"",
        ""sections"": [
            ""WAMI80WD"",
            ""WAMI80WI"",
            ""WAMI80ED"",
            ""WAMI80EI""
        ],
        ""lat"": 41.6730144,
        ""lng"": -107.9792489
    },
    {
        ""name"": ""Wheatland"",
        ""sections"": [
            ""WHEI25SCHUGD"",
            ""WHEI25SCHUGI"",
            ""WHEI25NDOUGI"",
            ""WHEI25NDOUGD"",
            ""WHEUS26B"",
            ""WHEW270B"",
            ""WHEW34WB""
        ],
        ""lat"": 42.0544141,
        ""lng"": -104.9527501
    },
    {
        ""name"": ""Worland"",
        ""sections"": [
            ""WORUS1620B"",
            ""WORUS20WYO789B""
        ],
        ""lat"": 44.01690139999999,
        ""lng"": -107.9553721
    }
]

");
        /// <summary>
        /// Keeps TimerFire runs from overlapping. It is set before the background work starts. On
        /// the normal path it is cleared only in the location continuation, and otherwise in the
        /// catch. A timer tick that arrives while a location request is still pending therefore
        /// returns at once.
        /// </summary>
        private static bool working = false;

        public static bool IsWindows10 { get; set; }

        internal static Views.AppNavigationPage NavPage { get; set; }

        public static int ScreenWidth { get; set; }

        /// <summary>
        /// Loads the XAML half of this partial class and sets the root page. Refreshing the caches
        /// is left to OnStart, so until then they hold whatever an earlier run saved.
        /// </summary>
        public App()
        {
            // Must run before the constructor or the pages touch anything declared in the XAML
            // part of this class.
            InitializeComponent();

            MainPage = new RootPage();

        }

        /// <summary>
        /// This is async void because the Application override returns void. Even so, the two
        /// awaits run strictly in sequence: DownloadSections finishes, including its cache write,
        /// before GetConditions starts its three downloads.
        /// </summary>
        protected async override void OnStart()
        {
            await DownloadSections();
            await GetConditions();
        }

        /// <summary>
        /// Refreshes conditions and then the stored location, for a caller that expects a
        /// synchronous method. The work runs on the thread pool, and GetAwaiter().GetResult()
        /// blocks the caller until GetConditions has finished and the location request has been
        /// queued on the main thread. The position itself arrives later, in the continuation. A
        /// call made while an earlier run's location is still pending returns without doing
        /// anything.
        /// </summary>
        public static void TimerFire()
        {
            DependencyService.Get<ILoggin>().WriteLine("Launching TimerFire()");
            // Returns immediately while an earlier run is still working; the field comment says
            // when the flag is cleared.
            if (working == true)
                return;
            // Set before Task.Run starts, so a second call that arrives during the blocking wait
            // below already sees it.
            working = true;
            Task.Run(async () =>
            {
                try
                {
                    DependencyService.Get<ILoggin>().WriteLine("Getting Conditons");
                    // GetConditions downloads webcams, signs and conditions and catches its own
                    // exceptions. Execution therefore reaches the location step even when the
                    // network is down.
                    await GetConditions();
                    DependencyService.Get<ILoggin>().WriteLine("Got Conditions");
                    // The geolocator is driven from the main thread. The call is only queued there
                    // and this lambda does not wait for it, which lets the Task.Run body finish
                    // and unblock the caller before a position exists.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var locator = CrossGeolocator.Current;
                        // CrossGeolocator.Current is the plugin's shared instance, so this setting
                        // stays for later requests, including GetLastLocation's, which sets none.
                        // The plugin takes metres, so 5000 accepts a fix within about 5 km, coarse
                        // next to the 10-mile town radius.
                        locator.DesiredAccuracy = 5000;
                        DependencyService.Get<ILoggin>().WriteLine("Getting Location");
                        // Ten-second timeout. The continuation runs whether the request succeeds,
                        // times out or faults, so on the normal path it is where the flag gets
                        // cleared.
                        locator.GetPositionAsync(timeoutMilliseconds: 10000).ContinueWith(t =>
                        {
                            // t.Result is read only after cancel and fault are ruled out. Reading
                            // it on a faulted task would throw inside the continuation and skip
                            // the flag reset below.
                            if (!t.IsCanceled && !t.IsFaulted)
                            {
                                DependencyService.Get<ILoggin>().WriteLine("Got Location");
                                var position = t.Result;
                                LocationChanged(position.Latitude, position.Longitude);
                            }
                            else
                            {
                                DependencyService.Get<ILoggin>().WriteLine("Failed Location");
                            }
                            // Cleared after either outcome so the next timer tick can run again.
                            working = false;
                        });
                    });
                }
                catch(Exception ex)
                {
                    // Reached only when something in the Task.Run body throws directly, such as a
                    // DependencyService lookup or the main-thread post, since GetConditions
                    // handles its own errors.
                    DependencyService.Get<ILoggin>().WriteLine($"Error: {ex.Message}");
                    // Clearing the flag here stops one failure from shutting TimerFire out for the
                    // rest of the session.
                    working = false;
                }
              
            }).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Awaitable version of the location half of TimerFire. The returned task completes only
        /// after the continuation has run, so by then lastLoc.txt reflects any successful fix. It
        /// neither reads nor sets the working flag, so it is independent of TimerFire cycles.
        /// </summary>
        public static async Task UpdateLocation()
        {
            var locator = CrossGeolocator.Current;
            // Same coarse 5000-metre setting as TimerFire, applied to the shared instance before
            // this request.
            locator.DesiredAccuracy = 5000;
            DependencyService.Get<ILoggin>().WriteLine("Getting Location");
            // Awaiting the ContinueWith task rather than GetPositionAsync itself means a timeout
            // or fault is logged, not thrown to the caller.
            await locator.GetPositionAsync(timeoutMilliseconds: 10000).ContinueWith(t =>
            {
                // A canceled or faulted request skips LocationChanged and leaves the stored
                // position unchanged.
                if (!t.IsCanceled && !t.IsFaulted)
                {
                    DependencyService.Get<ILoggin>().WriteLine("Got Location");
                    var position = t.Result;
                    LocationChanged(position.Latitude, position.Longitude);
                }
                else
                {
                    DependencyService.Get<ILoggin>().WriteLine("Failed Location");
                }
            });
        }

        /// <summary>
        /// Refreshes the sections cache at most about once a day. sections.txt is parsed as a
        /// SectionsRequest, and its ts is compared with now minus one day. Checked at 09:00 today,
        /// a ts of 08:00 yesterday is older, so the feed is downloaded; a ts of 10:00 yesterday is
        /// not, and nothing is fetched. The response is saved as received, so the ts tested next
        /// time is whatever the feed put in it.
        /// </summary>
        public async static Task DownloadSections()
        {
            var url = $"http://mobile.wyoroad.info/Wyoming511/p3/sections.json";

            try
            {
                // The cache is parsed before any network call, so a fresh cache costs no request
                // at all.
                var json = JsonConvert.DeserializeObject<SectionsRequest>(DependencyService.Get<ISaveAndLoad>().LoadText("sections.txt"));
                // A parsed cache whose ts lies within the last day matches neither branch, and the
                // file stays as it is.
                if (json != null && json.ts < DateTime.Now.AddDays(-1))
                {
                    string response;
                    // A fresh HttpClient per call, disposed once the body is read. GetStringAsync
                    // throws HttpRequestException for a non-success status, which the catch treats
                    // as a failed download.
                    using (var client = new HttpClient())
                        response = await client.GetStringAsync(url);
                    // The raw response text is stored, not a re-serialized object, so the file
                    // holds exactly what the feed sent.
                    DependencyService.Get<ISaveAndLoad>().SaveText("sections.txt", response);
                }
                else if (json == null)
                {
                    // No usable object was cached, for example on first run, so the feed is
                    // fetched whatever its age.
                    string response;
                    using (var client = new HttpClient())
                        response = await client.GetStringAsync(url);
                    DependencyService.Get<ISaveAndLoad>().SaveText("sections.txt", response);
                }
            }
            catch (Exception ex)
            {
                // A failed download keeps the cached sections. Any other failure, such as text that
                // does not parse, replaces sections.txt with empty text. The next call therefore
                // goes down the download path again.
                if (!(ex is HttpRequestException || ex is TaskCanceledException))
                    DependencyService.Get<ISaveAndLoad>().SaveText("sections.txt", "");
            }
        }

        /// <summary>
        /// Reads the position LocationChanged last stored, with no GPS request, so synchronous
        /// callers such as GetNearestTownSync can use it. With no stored text it falls back to
        /// Cheyenne's coordinates from Towns. time keeps its default value because no reading took
        /// place.
        /// </summary>
        public static LocationModel GetLastLocationSync()
        {
            var data = DependencyService.Get<ISaveAndLoad>().LoadText("lastLoc.txt");
            if (!String.IsNullOrEmpty(data))
            {
                // LocationChanged writes the names lat, lng and time, the same names this method
                // sets on LocationModel, so the stored fields map back by name.
                return JsonConvert.DeserializeObject<LocationModel>(data);
            }
            else
            {
                // time is left unset here, unlike GetLastLocation's fallback, which stamps
                // DateTime.Now.
                return new LocationModel()
                {
                    lat = 41.1399814,
                    lng = -104.8202462
                };
            }
        }

        /// <summary>
        /// Asks the GPS for a fresh fix with a 10-second timeout, records it through
        /// LocationChanged and returns it with the current time. It does not set DesiredAccuracy,
        /// so it uses whatever value was last set on the shared locator.
        /// </summary>
        public async static Task<LocationModel> GetLastLocation()
        {
            try
            {
                var locator = CrossGeolocator.Current;

                // Unlike the callers that use ContinueWith, a timeout or fault here throws
                // straight into the catch below.
                var position = await locator.GetPositionAsync(timeoutMilliseconds: 10000);
                LocationChanged(position.Latitude, position.Longitude);

                // time is DateTime.Now at return, not a timestamp taken from the fix.
                return new LocationModel() { lat = position.Latitude, lng = position.Longitude, time = DateTime.Now };
            }
            catch
            {
                // Any exception records the Cheyenne fallback as the stored position. A later
                // GetLastLocationSync then returns that point as if it were a real reading, and
                // the nearest-town lookups pick Cheyenne.
                LocationChanged(41.1399814, -104.8202462);
                return new LocationModel()
                {
                    lat = 41.1399814,
                    lng = -104.8202462,
                    time = DateTime.Now
                };
            }
        }

        /// <summary>
        /// Any failure to read or parse lastsigns.txt, including empty text, yields an empty
        /// list.
        /// </summary>
        public static List<Sign> GetSigns()
        {
            try
            {
                // The file's text is parsed as a SignResponse and its signs are copied into a new
                // list. Empty text parses to null, and the .signs access then throws into the
                // catch.
                return JsonConvert.DeserializeObject<SignResponse>(DependencyService.Get<ISaveAndLoad>().LoadText("lastsigns.txt")).signs.ToList();
            }
            catch
            {
                // Returning an empty list, not null, lets callers count or bind the result without
                // a check.
                return new List<Sign>();
            }
        }

        /// <summary>
        /// Fetches the signs feed and stores it raw in lastsigns.txt for GetSigns to parse. The
        /// response is not parsed here, so text that downloads but is not valid sign JSON is still
        /// saved; it fails only later, when GetSigns turns it into an empty list.
        /// </summary>
        public async static Task DowloadSigns()
        {
            var url = $"http://mobile.wyoroad.info/Wyoming511/p3/signs.json";

            try
            {

                string response;
                using (var client = new HttpClient())
                    response = await client.GetStringAsync(url);
                // Both branches save the same text, so a successful download replaces
                // lastsigns.txt whether or not it held anything before.
                if (!String.IsNullOrEmpty(DependencyService.Get<ISaveAndLoad>().LoadText("lastsigns.txt")))
                {
                    DependencyService.Get<ISaveAndLoad>().SaveText("lastsigns.txt", response);
                }
                else
                {
                    DependencyService.Get<ISaveAndLoad>().SaveText("lastsigns.txt", response);
                }
            }
            catch (Exception ex)
            {
                // A failed download keeps the cached signs. After any other failure the cache holds
                // empty text, and GetSigns then returns an empty list.
                if (!(ex is HttpRequestException || ex is TaskCanceledException))
                    DependencyService.Get<ISaveAndLoad>().SaveText("lastsigns.txt", "");
            }
        }

        /// <summary>
        /// This method has no try/catch. Empty or unparsable text in lastCams.txt, such as the
        /// empty text of a cache never downloaded, surfaces as an exception to the caller.
        /// </summary>
        public static List<Webcam> GetCams()
        {
            // Parses lastCams.txt on every call and keeps nothing in memory between calls, so each
            // result reflects the latest DowloadWebcams.
            return JsonConvert.DeserializeObject<WebCamsResponse>(DependencyService.Get<ISaveAndLoad>().LoadText("lastCams.txt")).webcams.ToList();

        }

        /// <summary>
        /// A successful download always replaces lastCams.txt; both branches save the same text. A
        /// failed download keeps it; any other failure leaves the file holding empty text.
        /// </summary>
        public async static Task DowloadWebcams()
        {
            var url = $"http://mobile.wyoroad.info/Wyoming511/p3/webcams.json";

            try
            {

                string response;
                using (var client = new HttpClient())
                    response = await client.GetStringAsync(url);
                if (!String.IsNullOrEmpty(DependencyService.Get<ISaveAndLoad>().LoadText("lastCams.txt")))
                {
                    DependencyService.Get<ISaveAndLoad>().SaveText("lastCams.txt", response);
                }
                else
                {
                    DependencyService.Get<ISaveAndLoad>().SaveText("lastCams.txt", response);
                }
            }
            catch (Exception ex)
            {
                if (!(ex is HttpRequestException || ex is TaskCanceledException))
                    DependencyService.Get<ISaveAndLoad>().SaveText("lastCams.txt", "");
            }
        }

        /// <summary>
        /// Refreshes the three feeds in a fixed order: webcams, then signs, then conditions. The
        /// first two catch their own exceptions, so a broken webcam or sign download does not stop
        /// the conditions request. When a previous conditions cache exists, CondParser.Process
        /// receives the new response first and the cached text second, and only then is the cache
        /// replaced.
        /// </summary>
        public async static Task GetConditions()
        {
            try
            {
                await DowloadWebcams();

                await DowloadSigns();

                // Conditions, incidents and construction come from one feed and share one cache
                // file, lastCond.txt, which GetAllConditions reads.
                var url = $"http://mobile.wyoroad.info/Wyoming511/p3/conditions+incidents+construction.json";

                string response;
                using (var client = new HttpClient())
                    response = await client.GetStringAsync(url);
                // The old text has to be read before the save below overwrites it. Otherwise
                // Process would be comparing the response with itself.
                var data = DependencyService.Get<ISaveAndLoad>().LoadText("lastCond.txt");
                // With no cached text, as on first run or after the catch emptied the file,
                // Process is skipped and the response simply becomes the cache.
                if (!String.IsNullOrEmpty(data))
                {
                    var parser = new CondParser();
                    parser.Process(response, data);
                    // Saved after Process, so the next refresh compares against this response.
                    DependencyService.Get<ISaveAndLoad>().SaveText("lastCond.txt", response);
                }
                else
                {
                    DependencyService.Get<ISaveAndLoad>().SaveText("lastCond.txt", response);
                }
            }
            catch (Exception ex)
            {
                // A failed conditions download keeps the cached conditions. If the parser throws,
                // the cache is replaced with empty text and the new response is not kept.
                // GetAllConditions then returns an empty condition list.
                if (!(ex is HttpRequestException || ex is TaskCanceledException))
                    DependencyService.Get<ISaveAndLoad>().SaveText("lastCond.txt", "");
            }
        }

        /// <summary>
        /// Persists the latest position as JSON with lat, lng and a timestamp named time. The file
        /// is rewritten only when the coordinates differ from what is stored. The timestamp
        /// therefore marks the last change of position, not the last reading.
        /// </summary>
        public static void LocationChanged(double lat, double lng)
        {
            var data = DependencyService.Get<ISaveAndLoad>().LoadText("lastLoc.txt");
            if (!String.IsNullOrEmpty(data))
            {
                // The anonymous template only gives the parser a shape: lat and lng as doubles,
                // time as DateTime. Its values are discarded. Both writes in this method use that
                // same shape, so files written here match it.
                var loc = JsonConvert.DeserializeAnonymousType(data, new { lat = 0.0, lng = 0.0, time = DateTime.Now });
                // Exact double comparison: 41.1399814 against 41.1399815 counts as a move and
                // rewrites the file with a new time, while an identical reading writes nothing.
                if (loc.lat != lat || loc.lng != lng)
                {
                    DependencyService.Get<ISaveAndLoad>().SaveText("lastLoc.txt", JsonConvert.SerializeObject(new { lat = lat, lng = lng, time = DateTime.Now }));
                }
            }
            else
            {
                // Nothing is stored yet, so the first position is written unconditionally.
                DependencyService.Get<ISaveAndLoad>().SaveText("lastLoc.txt", JsonConvert.SerializeObject(new { lat = lat, lng = lng, time = DateTime.Now }));
            }
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        /// <summary>
        /// Same sequence as OnStart, so returning to the app re-checks the day-old sections cache
        /// and pulls fresh webcams, signs and conditions.
        /// </summary>
        protected override async void OnResume()
        {
            await DownloadSections();
            await GetConditions();
        }

        /// <summary>
        /// A section belongs to the route when one of its commonNames equals route.name exactly.
        /// string.Equals compares ordinally and case-sensitively, so "I 25" matches "I 25" but not
        /// "I-25" or "i 25". Sections whose direction is "D" are dropped, and the rest are ordered
        /// by fromMilepost ascending. An empty commonNames array never matches, and no matching
        /// name gives an empty list.
        /// </summary>
        internal static IEnumerable<Section> GetRouteSections(Route route)
        {
            return GetSections().Where(s => s.commonNames.Any(cn => string.Equals(cn, route.name))).ToList().Where(s => s.direction != "D").OrderBy(s => s.fromMilepost).ToList();
        }

        /// <summary>
        /// Joins a route's sections to the cached conditions by road code. Sections are visited in
        /// milepost order, and for each one the first condition listing its roadCode is taken;
        /// sections with no match add nothing. Repeats are then collapsed by hash and the result is
        /// sorted by highway prefix.
        /// </summary>
        internal static IEnumerable<Condition> GetRouteConditions(Route route)
        {
            var sections = GetRouteSections(route);

            // Can hold the same condition several times when it covers several sections; the
            // GroupBy at the end removes the repeats.
            var routeConditons = new List<Condition>();

            var allConditons = GetAllConditions();
            // GetAllConditions returns an empty array, not null, for an empty cache. This check
            // covers a cache whose text parses to null.
            if (allConditons != null)
            {
                // The milepost order of the sections decides which copy of a repeated condition is
                // seen first.
                foreach (var item in sections)
                {
                    // FirstOrDefault yields at most one condition per section. If two conditions
                    // list the same road code, only the one earlier in the feed is used.
                    // OrdinalIgnoreCase makes codes that differ only in letter case match.
                    var cond = allConditons.conditions.FirstOrDefault(c => c.codes.Any(co => String.Equals(item.roadCode, co.roadCode, StringComparison.OrdinalIgnoreCase)));
                    if (cond != null)
                    {
                        routeConditons.Add(cond);
                    }
                }
            }

            return routeConditons.GroupBy(c => c.hash).Select(cg => cg.First()).OrderByDescending(c => c.highway.StartsWith("I")).ThenByDescending(c => c.highway.StartsWith("US")).ThenByDescending(c => c.highway.StartsWith("WY")).ThenBy(c => !c.highway.StartsWith("I") && !c.highway.StartsWith("US") && !c.highway.StartsWith("WY"));
        }

        /// <summary>
        /// Selects sections that have at least one geometry point under 10 statute miles from the
        /// town's point. It then drops sections whose direction is "D" and orders the rest by the
        /// prefix of their first common name: I, then US, then WY, then the rest. A single point
        /// inside the radius is enough, so a long section passing the town is included even when
        /// most of it lies far away. Every kept section needs at least one common name, or the sort
        /// throws.
        /// </summary>
        internal static IEnumerable<Section> GetTownSections(Town town)
        {
            // For scale, a point 0.1 degree of latitude from the town is about 6.9 miles away and
            // is included. At 0.15 degree it is about 10.4 miles away and is excluded.
            return GetSections().Where(s => s.geometry.Points.Any(p => distance(town.lat, town.lng, p.Lat, p.Lng, 'M') < 10)).ToList().Where(s => s.direction != "D").OrderByDescending(c => c.commonNames[0].StartsWith("I")).ThenByDescending(c => c.commonNames[0].StartsWith("US")).ThenByDescending(c => c.commonNames[0].StartsWith("WY")).ThenBy(c => !c.commonNames[0].StartsWith("I") && !c.commonNames[0].StartsWith("US") && !c.commonNames[0].StartsWith("WY"));
        }

        /// <summary>
        /// Uses the same 10-mile point test as GetTownSections, but sections whose direction is "D"
        /// are kept here and no ordering is applied before the join, so sections are visited in
        /// GetSections order. The join, the removal of repeats by hash and the prefix sort then
        /// work as in GetRouteConditions.
        /// </summary>
        internal static IEnumerable<Condition> GetTownConditions(Town town)
        {
            // distance runs for every point of every section until one lands inside the radius, so
            // the cost grows with the total geometry size.
            var sections = GetSections().Where(s => s.geometry.Points.Any(p => distance(town.lat, town.lng, p.Lat, p.Lng, 'M') < 10)).ToList();

            var routeConditons = new List<Condition>();

            var allConditons = GetAllConditions();
            if (allConditons != null)
            {
                foreach (var item in sections)
                {
                    var cond = allConditons.conditions.FirstOrDefault(c => c.codes.Any(co => String.Equals(item.roadCode, co.roadCode, StringComparison.OrdinalIgnoreCase)));
                    if (cond != null)
                    {
                        routeConditons.Add(cond);
                    }
                }
            }

            // The sort uses the condition's own highway field, not the section common names that
            // GetTownSections sorts on.
            return routeConditons.GroupBy(c => c.hash).Select(cg => cg.First()).OrderByDescending(c => c.highway.StartsWith("I")).ThenByDescending(c => c.highway.StartsWith("US")).ThenByDescending(c => c.highway.StartsWith("WY")).ThenBy(c => !c.highway.StartsWith("I") && !c.highway.StartsWith("US") && !c.highway.StartsWith("WY"));
        }

        /// <summary>
        /// Every route and town query gets its sections through here, from SectionsHelper.
        /// </summary>
        internal static IEnumerable<Section> GetSections()
        {
            return SectionsHelper.GetSections().sections;
        }

        /// <summary>
        /// Reads lastCond.txt on every call, so results follow the most recent GetConditions. Empty
        /// text, as on first run or after a failed parse, gives a model with an empty conditions
        /// array, so callers can iterate it directly.
        /// </summary>
        internal static CondIncConstModel GetAllConditions()
        {
            var data = DependencyService.Get<ISaveAndLoad>().LoadText("lastCond.txt");
            if (!String.IsNullOrEmpty(data))
            {
                // This method has no catch, so text that does not parse throws from here to the
                // caller.
                return JsonConvert.DeserializeObject<CondIncConstModel>(data);
            }
            else
            {
                return new CondIncConstModel() { conditions = new Condition[0] };
            }
        }

        /// <summary>
        /// Nearest town to the stored position, with no GPS call. Every town's distance is computed
        /// and the towns are sorted, so the first is the closest, and FirstOrDefault returns null
        /// only for an empty Towns. With no stored position the fallback point is Cheyenne's own,
        /// so Cheyenne is returned.
        /// </summary>
        public static Town GetNearestTownSync()
        {
            var loc = GetLastLocationSync();

            return Towns.OrderBy(t => distance(loc.lat, loc.lng, t.lat, t.lng, 'M')).FirstOrDefault();
        }

        /// <summary>
        /// Takes a fresh fix through GetLastLocation, which also stores it. If the fix fails, the
        /// Cheyenne fallback is used and Cheyenne comes back.
        /// </summary>
        public static async Task<Town> GetNearestTown()
        {
            var loc = await GetLastLocation();

            return Towns.OrderBy(t => distance(loc.lat, loc.lng, t.lat, t.lng, 'M')).FirstOrDefault();
        }

        /// <summary>
        /// Great-circle distance by the spherical law of cosines. The central angle from Acos is
        /// converted to degrees, and each degree of arc is 60 nautical miles of 1.1515 statute
        /// miles, about 69.09 statute miles per degree. Unit 'K' gives kilometres and 'N' nautical
        /// miles; any other char, including the default 'M', leaves statute miles. For example, two
        /// points on the equator one degree of longitude apart give 69.09 miles, or 111.19 km.
        /// </summary>
        public static double distance(double lat1, double lon1, double lat2, double lon2, char unit = 'M')
        {
            // Only the longitude difference is used, and its sign does not matter because cosine
            // is even.
            double theta = lon1 - lon2;
            // This is the cosine of the central angle. Math.Acos takes a value in [-1, 1] and
            // returns radians.
            double dist = Math.Sin(deg2rad(lat1)) * Math.Sin(deg2rad(lat2)) + Math.Cos(deg2rad(lat1)) * Math.Cos(deg2rad(lat2)) * Math.Cos(deg2rad(theta));
            dist = Math.Acos(dist);
            dist = rad2deg(dist);
            // 60 × 1.1515 = 69.09 statute miles per degree of arc.
            dist = dist * 60 * 1.1515;
            if (unit == 'K')
            {
                // 1.609344 kilometres per statute mile, so 69.09 miles becomes about 111.19 km.
                dist = dist * 1.609344;
            }
            else if (unit == 'N')
            {
                // 0.8684 nautical miles per statute mile, so 69.09 miles becomes about 60.0, back
                // to 60 nautical miles per degree.
                dist = dist * 0.8684;
            }
            return (dist);
        }

        /// <summary>
        /// Math trig functions take radians: 180 degrees becomes π, and a latitude of 41.14 becomes
        /// about 0.718.
        /// </summary>
        private static double deg2rad(double deg)
        {
            return (deg * Math.PI / 180);
        }

        /// <summary>
        /// Inverse of deg2rad: π/180 radians becomes 1 degree, the unit that the miles-per-degree
        /// factor in distance expects.
        /// </summary>
        private static double rad2deg(double rad)
        {
            return (rad / Math.PI * 180);
        }
    }

}
