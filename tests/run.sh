#!/usr/bin/env bash
# Starts the site with run.sh, checks each job over HTTP, stops the servers and prints "N passed, N failed".
cd "$(dirname "$0")/.."
log=$(mktemp); jar=$(mktemp); fresh=$(mktemp)
setsid ./run.sh > "$log" 2>&1 &
site=$!
trap 'kill -- -$site 2>/dev/null' EXIT
url=http://127.0.0.1:8080
for i in $(seq 900); do
    curl -sf -o /dev/null "$url/" && break
    kill -0 $site 2>/dev/null || break
    sleep 1
done

passed=0 failed=0
check() {
    if eval "$2"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi
}
page() { curl -s -b "$jar" -c "$jar" "$url$1"; }

list_seeded() { list=$(page /) && grep -q '<li>Tom</li>' <<< "$list" && grep -q '<li>Marry</li>' <<< "$list"; }
check "the list shows Tom and Marry" list_seeded

create_form() {
    form=$(page /Home/Create) || return 1
    grep -q 'data-val-required="姓名不能为空"' <<< "$form" || return 1
    grep -q 'data-val-remote-url="/Home/IsUnique_Available"' <<< "$form" || return 1
    scripts=$(grep -o '<script src="[^"]*"' <<< "$form" | cut -d'"' -f2)
    [ $(wc -w <<< "$scripts") = 3 ] || return 1
    for script in $scripts; do curl -sf -o /dev/null "$url$script" || return 1; done
}
check "the Create form carries its checks and its scripts are served" create_form

remote_check() {
    [ "$(page '/Home/IsUnique_Available?name=Tom')" = '"Tom 已经存在。"' ] &&
    [ "$(page '/Home/IsUnique_Available?name=tom')" = true ]
}
check "IsUnique_Available compares names exactly" remote_check

add_user() {
    [ "$(curl -s -o /dev/null -w '%{http_code} %{redirect_url}' -b "$jar" -c "$jar" -d Name=Jack "$url/Home/Create")" = "302 $url/" ] &&
    page / | grep -q '<li>Jack</li>' &&
    [ "$(page '/Home/IsUnique_Available?name=Jack')" = '"Jack 已经存在。"' ] &&
    [ "$(curl -s -b "$fresh" -c "$fresh" "$url/Home/IsUnique_Available?name=Jack")" = true ] || return 1
    for name in Jack ''; do
        [ "$(curl -s -o /dev/null -w '%{http_code}' -b "$jar" -c "$jar" -d "Name=$name" "$url/Home/Create")" = 200 ] || return 1
    done
    [ $(page / | grep -c '<li>') = 3 ]
}
check "a created user is listed and taken in its session only; a taken or empty name is refused" add_user

error_view() {
    answer=$(curl -s -w '%{http_code}' -b "$jar" --data-urlencode 'Name=<b>x</b>' "$url/Home/Create")
    grep -q '处理请求时出错。' <<< "$answer" && [ "${answer: -3}" = 500 ]
}
check "an action error shows the Error view" error_view

[ $failed = 0 ] || tail -20 "$log"
echo "$passed passed, $failed failed"
[ $failed = 0 ]
