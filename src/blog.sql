-- The blog's database, in SQLite's dialect: the tables, columns and views that the SQL in src/
-- reads and writes, and the rows that the code reads before anything can write them.

CREATE TABLE blog_Member (
    mem_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    mem_Name TEXT,
    mem_Password TEXT,
    mem_Sex INTEGER DEFAULT 0,
    mem_Email TEXT,
    mem_HideEmail INTEGER DEFAULT 0,
    mem_HomePage TEXT,
    mem_QQ TEXT,
    mem_Status TEXT DEFAULT 'Member',
    mem_PostLogs INTEGER DEFAULT 0,
    mem_PostComms INTEGER DEFAULT 0
);

-- Users.Vld_UserName counts the members under these names.
CREATE VIEW Users AS SELECT mem_ID AS User_Id, mem_Name AS User_Name FROM blog_Member;

-- stat_Code: one 0 or 1 a right; library.UserPanel reads 0-1 (posting) and 10 (administration).
CREATE TABLE blog_status (
    stat_id INTEGER PRIMARY KEY AUTOINCREMENT,
    stat_name TEXT,
    stat_title TEXT,
    stat_Code TEXT DEFAULT '000000000000',
    stat_attSize INTEGER DEFAULT 0,
    stat_attType TEXT DEFAULT ''
);

CREATE VIEW V_blog_Member AS
    SELECT M.*, S.stat_id, S.stat_name, S.stat_title, S.stat_Code, S.stat_attSize, S.stat_attType
    FROM blog_Member M JOIN blog_status S ON M.mem_Status = S.stat_name;

CREATE TABLE blog_module (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    name TEXT,
    title TEXT,
    type TEXT,
    SortID INTEGER DEFAULT 0,
    HtmlCode TEXT DEFAULT '',
    PluginPath TEXT DEFAULT '',
    IsInstall INTEGER DEFAULT 0,
    InstallFolder TEXT DEFAULT '',
    ConfigPath TEXT DEFAULT '',
    SettingXML TEXT DEFAULT '',
    CateID INTEGER DEFAULT 0,
    IsHidden INTEGER DEFAULT 0,
    IndexOnly INTEGER DEFAULT 0
);

CREATE TABLE blog_Info (
    blog_Name TEXT DEFAULT '',
    blog_URL TEXT DEFAULT '',
    blog_PerPage INTEGER DEFAULT 10,
    blog_LogNums INTEGER DEFAULT 0,
    blog_CommNums INTEGER DEFAULT 0,
    blog_MemNums INTEGER DEFAULT 0,
    blog_VisitNums INTEGER DEFAULT 0,
    blog_BookPage INTEGER DEFAULT 10,
    blog_MessageNums INTEGER DEFAULT 0,
    blog_commPage INTEGER DEFAULT 10,
    blog_affiche TEXT DEFAULT '',
    blog_about TEXT DEFAULT '',
    blog_colPage INTEGER DEFAULT 10,
    blog_colNums INTEGER DEFAULT 0,
    blog_tbNums INTEGER DEFAULT 0,
    blog_showtotal INTEGER DEFAULT 1,
    blog_FilterName TEXT DEFAULT '',
    blog_FilterIP TEXT DEFAULT '',
    blog_commTimerout INTEGER DEFAULT 0,
    blog_commUBB INTEGER DEFAULT 0,
    blog_commImg INTEGER DEFAULT 0,
    blog_postFile INTEGER DEFAULT 0,
    blog_postCalendar INTEGER DEFAULT 0,
    blog_DefaultSkin TEXT DEFAULT 'default',
    blog_SkinName TEXT DEFAULT 'default',
    blog_SplitType INTEGER DEFAULT 0,
    blog_introChar INTEGER DEFAULT 500,
    blog_introLine INTEGER DEFAULT 10,
    blog_validate INTEGER DEFAULT 0,
    blog_Title TEXT DEFAULT '',
    blog_ImgLink INTEGER DEFAULT 0,
    blog_commLength INTEGER DEFAULT 500,
    blog_downLocal INTEGER DEFAULT 0,
    blog_DisMod INTEGER DEFAULT 0,
    blog_Disregister INTEGER DEFAULT 0,
    blog_master TEXT DEFAULT '',
    blog_email TEXT DEFAULT '',
    blog_CountNum TEXT DEFAULT '',
    blog_wapNum INTEGER DEFAULT 10,
    blog_wapImg INTEGER DEFAULT 0,
    blog_wapHTML INTEGER DEFAULT 0,
    blog_wapLogin INTEGER DEFAULT 0,
    blog_wapComment INTEGER DEFAULT 0,
    blog_wap INTEGER DEFAULT 0,
    blog_wapURL TEXT DEFAULT '',
    blog_tbKey TEXT DEFAULT ''
);

CREATE TABLE blog_Category (
    cate_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    cate_Name TEXT,
    cate_Order INTEGER DEFAULT 0,
    cate_Intro TEXT,
    cate_OutLink INTEGER DEFAULT 0,
    cate_URL TEXT,
    cate_icon TEXT,
    cate_count INTEGER DEFAULT 0,
    cate_Lock INTEGER DEFAULT 0,
    cate_local INTEGER DEFAULT 0,
    cate_Secret INTEGER DEFAULT 0
);

CREATE TABLE blog_icon (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    icon TEXT
);

CREATE TABLE blog_Content (
    log_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    log_CateID INTEGER,
    log_Author TEXT,
    log_Title TEXT,
    log_Intro TEXT,
    log_Content TEXT,
    log_From TEXT,
    log_FromUrl TEXT,
    log_Quote TEXT,
    log_PostTime DATETIME DEFAULT (datetime('now','localtime')),
    log_Modify DATETIME DEFAULT (datetime('now','localtime')),
    log_CommTime DATETIME DEFAULT (datetime('now','localtime')),
    log_comorder INTEGER DEFAULT 0,
    log_DisComment INTEGER DEFAULT 0,
    log_IsTop INTEGER DEFAULT 0,
    log_edittype INTEGER DEFAULT 0,
    log_IsShow INTEGER DEFAULT 1,
    log_weather TEXT,
    log_level TEXT,
    log_ubbFlags TEXT,
    log_IsDraft INTEGER DEFAULT 0,
    log_tag TEXT,
    log_CommNums INTEGER DEFAULT 0,
    log_QuoteNums INTEGER DEFAULT 0,
    log_ViewNums INTEGER DEFAULT 0
);

CREATE VIEW V_blog_Content AS
    SELECT C.*, A.cate_Name, A.cate_icon, A.cate_Intro, A.cate_Secret
    FROM blog_Content C LEFT JOIN blog_Category A ON C.log_CateID = A.cate_ID;

-- comm_DisSM and comm_DisUBB are text: blog_Comment.blog_Comment_list puts a trackback's
-- tb_URL and tb_Site in them.
CREATE TABLE blog_Comment (
    comm_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    blog_ID INTEGER,
    comm_Content TEXT,
    comm_Author TEXT,
    comm_PostTime DATETIME DEFAULT (datetime('now','localtime')),
    comm_DisSM TEXT DEFAULT '0',
    comm_DisUBB TEXT DEFAULT '0',
    comm_DisIMG INTEGER DEFAULT 0,
    comm_AutoURL INTEGER DEFAULT 0,
    comm_PostIP TEXT,
    comm_AutoKEY INTEGER DEFAULT 0
);

CREATE VIEW V_blog_Comment AS
    SELECT C.*, T.log_Title AS blog_Title
    FROM blog_Comment C LEFT JOIN blog_Content T ON C.blog_ID = T.log_ID;

-- Beside the trackbacks, the link_ columns that blog_Trackback.Trackback_INSERT writes and
-- Trackback_Select reads; link_ID is the tb_ID that Trackback_DELETE takes.
CREATE TABLE blog_Trackback (
    tb_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    blog_ID INTEGER,
    tb_Title TEXT,
    tb_Intro TEXT,
    tb_Site TEXT,
    tb_URL TEXT,
    tb_PostTime DATETIME DEFAULT (datetime('now','localtime')),
    link_ID INTEGER GENERATED ALWAYS AS (tb_ID),
    link_Name TEXT,
    link_URL TEXT,
    link_Image TEXT,
    link_Order INTEGER DEFAULT 0,
    link_IsShow INTEGER DEFAULT 1,
    link_IsMain INTEGER DEFAULT 0
);

CREATE TABLE blog_Keywords (
    key_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    key_URL TEXT,
    key_Text TEXT
);

CREATE TABLE blog_Links (
    link_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    link_Name TEXT,
    link_URL TEXT,
    link_Image TEXT,
    link_Order INTEGER DEFAULT 0,
    link_IsShow INTEGER DEFAULT 1,
    link_IsMain INTEGER DEFAULT 0
);

CREATE TABLE blog_Smilies (
    sm_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    sm_Image TEXT,
    sm_Text TEXT
);

CREATE TABLE blog_spam (
    spam_id INTEGER PRIMARY KEY AUTOINCREMENT,
    spam_name TEXT
);

CREATE TABLE blog_tag (
    tag_id INTEGER PRIMARY KEY AUTOINCREMENT,
    tag_name TEXT,
    tag_count INTEGER DEFAULT 1
);

INSERT INTO blog_Info (blog_Name, blog_Title) VALUES ('Blog', 'Blog');

INSERT INTO blog_status (stat_name, stat_title, stat_Code) VALUES ('SupAdmin', '管理员', '111111111111');
INSERT INTO blog_status (stat_name, stat_title, stat_Code) VALUES ('Member', '会员', '000000000000');
INSERT INTO blog_status (stat_name, stat_title, stat_Code) VALUES ('Guest', '游客', '000000000000');

INSERT INTO blog_icon (icon) VALUES ('images/icons/default.gif');

INSERT INTO blog_module (name, title, type, SortID, HtmlCode) VALUES ('Calendar', '日历', 'sidebar', 1, '$calendar_code$');
INSERT INTO blog_module (name, title, type, SortID, HtmlCode) VALUES ('User', '用户面板', 'sidebar', 2, '$user_code$');
INSERT INTO blog_module (name, title, type, SortID, HtmlCode) VALUES ('Category', '日志分类', 'sidebar', 3, '$Category_code$');
INSERT INTO blog_module (name, title, type, SortID, HtmlCode) VALUES ('Archive', '日志归档', 'sidebar', 4, '$archive_code$');
INSERT INTO blog_module (name, title, type, SortID, HtmlCode) VALUES ('Comment', '最新评论', 'sidebar', 5, '$comment_code$');
INSERT INTO blog_module (name, title, type, SortID, HtmlCode) VALUES ('Link', '友情链接', 'sidebar', 6, '$Link_Code$');
INSERT INTO blog_module (name, title, type, SortID, HtmlCode) VALUES ('Info', '站点统计', 'sidebar', 7,
    '日志: $blog_LogNums$<br/>评论: $blog_CommNums$<br/>引用: $blog_TbCount$<br/>留言: $blog_MessageNums$<br/>会员: $blog_MemNums$<br/>访问: $blog_VisitNums$<br/>在线: $blog_OnlineNums$');
