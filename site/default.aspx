<%@ Page Language="C#" %>
<script runat="server">
    protected ALLATRO.DB.library blog;

    void Page_Load(object sender, EventArgs e)
    {
        blog = new ALLATRO.DB.library();
        blog.Side_Module();
    }
</script>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title><%= Server.HtmlEncode(Application["SiteName"].ToString()) %></title></head>
<body>
<%= blog.CategoryList(0) %>
<div id="content"><%= blog.content_html_Top_default %></div>
<div id="side"><%= blog.side_html_default %></div>
<div id="bottom"><%= blog.content_html_Bottom_default %></div>
</body>
</html>
